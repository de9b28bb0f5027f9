/*
 * Bends one chain of bones, ordered root to tip, toward a target in a single FABRIK iteration each
 * update. The constructor sums the bone lengths and records the root's starting local position.
 * UpdateSolver does nothing at weight 0. Otherwise it saves the root's world position and runs
 * ForwardsPass, which walks from tip to root and places each bone so its far end meets the target.
 * BackwardsPass then pins the root back and re-spaces each later bone at its parent's length. The
 * IKBone calculated fields hold the pose between computing it and applying it.
 */
using UnityEngine;

namespace FallGuysIK
{
public class FABRIKSolver
{
    public Vector3 RootPos { get; private set; }
    public Vector3 InitialRootPos { get; private set; }
    public float Length { get; private set; }
    public Vector3 target;
    /// <summary>
    /// The root's initial local position, mapped through its parent's current transform; this needs
    /// the root bone to have a parent.
    /// </summary>
    public Vector3 RestingPos
    {
        get {
            IKBone parent = _bones[0];
            return parent.transform.parent.TransformPoint(InitialRootPos);
        }
    }
    public float weight = 1f;

    private IKBone[] _bones;

    public FABRIKSolver(IKBone[] bones) {
        _bones = bones;
        for (int i = 0; i < _bones.Length; i++)
        {
            Length += _bones[i].Length;
        }
        InitialRootPos = _bones[0].transform.localPosition;
    }

    public void UpdateSolver() {
        if (weight == 0) {
            return;
        }

        RootPos = _bones[0].transform.position;
        ForwardsPass();
        BackwardsPass();
    }

    public Vector3 GetWeightedTarget()
    {
        // Weight 0 gives the tip's current outward point and weight 1 gives the target; 0.5 gives
        // the midpoint.
        return Vector3.Lerp(_bones[_bones.Length - 1].OutwardPos, target, weight);
    }

    public void ForwardsPass() {

        Vector3 target = GetWeightedTarget();
        for (int i = _bones.Length - 1; i >= 0; i--)
        {
            IKBone bone = _bones[i];
            var trans = bone.transform;
            var currentP = trans.position;
            var currentR = trans.rotation;

            Vector3 dir = (target - currentP);
            // Places the bone start one bone length back from the target along the line to it, so
            // the bone's end lands on the target.
            currentP = target - dir.normalized * bone.Length;

            // Turns the bone so its local axis points along the line to the target.
            Quaternion correctiveR = Quaternion.FromToRotation(currentR * _bones[i].Axis, dir);
            currentR = correctiveR * currentR;
            // The next bone toward the root aims at this bone's new start point.
            target = currentP;

            bone.calculatedPosition = currentP;
            bone.calculatedRotation = currentR;
        }
        // The pose is applied only after every bone has been computed, so each step above reads
        // transforms that have not moved yet.
        for (int i = 0; i < _bones.Length; i++)
        {
            IKBone bone = _bones[i];
            bone.transform.SetPositionAndRotation(bone.calculatedPosition, bone.calculatedRotation);
        }
    }
    public void BackwardsPass() {
        for (int i = 0; i < _bones.Length; i++)
        {
            IKBone bone = _bones[i];
            if (i == 0)
            {
                // The root goes back to where it was before ForwardsPass, keeping the chain
                // attached to the body.
                bone.transform.position = RootPos;
            }
            else
            {
                IKBone parentBone = _bones[(i - 1)];
                Vector3 desiredDirection = bone.transform.position - parentBone.transform.position;
                // Only position changes here; the rotations set in ForwardsPass are kept.
                bone.transform.position = parentBone.transform.position + desiredDirection.normalized * parentBone.Length;
            }
        }
    }
}
}
