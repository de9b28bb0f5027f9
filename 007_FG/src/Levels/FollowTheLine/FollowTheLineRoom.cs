/*
 * Builds one room's path by spawning the three chosen ring prefabs under the path centre and
 * tinting them. It then picks one exit wormhole at random as the correct one and turns the rings
 * so a route runs from that exit through the large, medium and small rings. Other exits that no
 * large-ring connector points at are switched off. GeneratePath has to run before
 * ConnectIncorrectWormholes and before any read of CorrectWormhole, because it sets the selected
 * index and the correct exit both depend on.
 */
using System.Collections.Generic;
using UnityEngine;
using Levels.Wormholes;
using Newtonsoft.Json.Bson;
using System;
using FG.Common;
using MIVAREX.Utility;

namespace Levels.FollowTheLine
{
    public class FollowTheLineRoom : MonoBehaviour
    {
        [SerializeField] Transform _pathCentre;
        public Transform PathCentre { get => _pathCentre; }

        [SerializeField] COMMON_Wormhole _entranceWormhole;
        public COMMON_Wormhole EntranceWormhole { get => _entranceWormhole; }

        [SerializeField] List<COMMON_Wormhole> _exitWormholes;
        /// <summary>
        /// Null until GeneratePath picks it, and left null when the room has no exits.
        /// </summary>
        private COMMON_Wormhole _correctWormhole;
        public COMMON_Wormhole CorrectWormhole { get => _correctWormhole; }

        private FollowTheLinePathRing _smallPathRing;
        private FollowTheLinePathRing _mediumPathRing;
        private FollowTheLinePathRing _largePathRing;

        FGRandom _rand;
        /// <summary>
        /// Index into _exitWormholes of the correct exit; the connection loop and the disabling
        /// loop both skip it.
        /// </summary>
        int _selectedWormholeIndex = 0;

        const float GizmoScale = 0.1f;
        /// <summary>
        /// Tolerance in degrees either side of an exit's angle, so an exit at 90 accepts connector
        /// angles from 87.5 to 92.5.
        /// </summary>
        const float WormholeAngleBuffer = 2.5f;

        [SerializeField] Color _pathRingColourTint = new Color();

        /// <summary>
        /// Rings are spawned and tinted before the exit check, so they exist even when the method
        /// returns early for lack of exits.
        /// </summary>
        public void GeneratePath(ref FGRandom rand, FollowTheLinePathRing smallPathRing, FollowTheLinePathRing mediumPathRing, FollowTheLinePathRing largePathRing, bool editorTriggered)
        {
            _rand = rand;

            _smallPathRing = InstantiatePathRings(smallPathRing, editorTriggered);
            _mediumPathRing = InstantiatePathRings(mediumPathRing, editorTriggered);
            _largePathRing = InstantiatePathRings(largePathRing, editorTriggered);
            UpdatePathRingColours();

            // We set local eulers of paths to point towards correct wormholes, so we can work out a random incorrect wormhole to connect (left or right)
            if (_exitWormholes.IsNullOrEmpty())
            {
                GDbg.DebugLogError("[FollowTheLineRoom] No wormholes assigned, cannot orientate paths towards nothing. Please assign wormholes", this);
                return;
            }

            _selectedWormholeIndex = rand.Range(0, _exitWormholes.Count);
            _correctWormhole = _exitWormholes[_selectedWormholeIndex];
            HandlePathRingConnectorsAndRotations(GetWormholeAngleFromPathCentre(_correctWormhole));
        }

        private FollowTheLinePathRing InstantiatePathRings(FollowTheLinePathRing pathRing, bool editorTriggered)
        {
            FollowTheLinePathRing instantiatedPathRing = Instantiate(pathRing, _pathCentre);
            if (editorTriggered) // instances spawned in edit mode are not saved with the scene
            {
                instantiatedPathRing.hideFlags = HideFlags.DontSaveInEditor;
            }
            return instantiatedPathRing;
        }

        private void UpdatePathRingColours()
        {
            _smallPathRing.UpdatePathColour(_pathRingColourTint);
            _mediumPathRing.UpdatePathColour(_pathRingColourTint);
            _largePathRing.UpdatePathColour(_pathRingColourTint);
        }

        /// <summary>
        /// Works from outside in: the large ring lines up with the correct exit, and each ring's
        /// chosen start angle becomes the angle the next, smaller ring must meet.
        /// </summary>
        private void HandlePathRingConnectorsAndRotations(float correctWormholeAngle)
        {
            SelectAndProcessRandomPathRingConnector(_largePathRing, correctWormholeAngle, out var changedAngle);
            SelectAndProcessRandomPathRingConnector(_mediumPathRing, changedAngle, out changedAngle);
            SelectAndProcessRandomPathRingConnector(_smallPathRing, changedAngle, out var potentialIncorrectWormholeAngle);
            DisableExitWormholesWithoutPathRingConnectors();
        }

        /// <summary>
        /// Needs at least one connector on the ring. Example: initialAngle 90 with a connector
        /// whose end is 30 and start is 120 gives a ring yaw of 60, and 60 plus 120 hands 180 to
        /// the next ring.
        /// </summary>
        private void SelectAndProcessRandomPathRingConnector(FollowTheLinePathRing pathRing, float initialAngle, out float changedAngle)
        {
            FollowTheLinePathConnector connector = pathRing.LinePathConnectors[_rand.Range(0, pathRing.LinePathConnectors.Count)];
            changedAngle = ProcessAndGetPathRingRotation(initialAngle, connector, pathRing.gameObject);
            changedAngle += connector.StartConnectorAngle;
        }

        /// <summary>
        /// Rotating by previous minus end puts the connector's end at the previous angle: a yaw of
        /// 60 plus an end of 30 lands on 90. X and Z rotation are reset to zero.
        /// </summary>
        private float ProcessAndGetPathRingRotation(float previousAngle, FollowTheLinePathConnector connector, GameObject pathRingObj)
        {
            // path connectors need to be processed to work out opposite angle to previous opposite angle so that path connects, so we add the angles together and offset the inner path by the angle
            Vector3 newLocalEulers = new Vector3(0, previousAngle - connector.EndConnectorAngle, 0);
            pathRingObj.transform.localEulerAngles = newLocalEulers;
            return newLocalEulers.y;
        }

        /// <summary>
        /// Height is dropped so only the horizontal direction counts. The signed angle about world
        /// up lies between -180 and 180, so an exit straight to the path centre's right gives 90.
        /// </summary>
        private float GetWormholeAngleFromPathCentre(COMMON_Wormhole wormhole)
        {
            Vector3 targetPos = wormhole.transform.position - _pathCentre.position;
            targetPos.y = 0;
            return Vector3.SignedAngle(_pathCentre.forward, targetPos, Vector3.up);
        }

        /// <summary>
        /// A null argument, as passed for the first room, points the wrong exits at this room's own
        /// entrance.
        /// </summary>
        public void ConnectIncorrectWormholes(COMMON_Wormhole previousRoomEntrance = null)
        {
            if (previousRoomEntrance == null)
            {
                ConnectExitWormholes(_entranceWormhole);
                return;
            }
            ConnectExitWormholes(previousRoomEntrance);
        }

        private void ConnectExitWormholes(COMMON_Wormhole targetWormhole)
        {
            for (int index = 0; index < _exitWormholes.Count; index++)
            {
                if (index == _selectedWormholeIndex) // ignore our path ring correct wormhole index
                {
                    continue;
                }
                _exitWormholes[index].ClearExistingAndAddNewTarget(targetWormhole);
            }
        }
        
        /// <summary>
        /// Collects the angles at which the large ring's connector ends point after rotation, then
        /// keeps a non-correct exit active only if one of them falls within the buffer of it.
        /// Example: a yaw of 60 with ends at 30 and -90 gives 90 and -30, so an exit at 91 stays on
        /// and one at 180 is switched off.
        /// </summary>
        private void DisableExitWormholesWithoutPathRingConnectors()
        {
            List<float> allowedTeleportLocalEulerAngles = new List<float>();

            float outerPathRingYEuler = _largePathRing.transform.localEulerAngles.y;
            MathUtils.NormaliseAngle180(ref outerPathRingYEuler);
            for (int i = 0; i < _largePathRing.LinePathConnectors.Count; i++)
            {
                float connectorAngle = outerPathRingYEuler + _largePathRing.LinePathConnectors[i].EndConnectorAngle;
                MathUtils.NormaliseAngle180(ref connectorAngle);
                allowedTeleportLocalEulerAngles.Add(connectorAngle);
            }

            for (int wormholeIndex = 0; wormholeIndex < _exitWormholes.Count; wormholeIndex++)
            {
                if (wormholeIndex == _selectedWormholeIndex)
                {
                    continue;
                }

                // Stays true only when no connector angle matches, and a true value hides the
                // exit.
                bool anyWithinAngleRange = true;
                float wormholeAngle = GetWormholeAngleFromPathCentre(_exitWormholes[wormholeIndex]);

                for (int eulerAngleIndex = 0; eulerAngleIndex < allowedTeleportLocalEulerAngles.Count; eulerAngleIndex++)
                {
                    if (MathUtils.IsBetween(allowedTeleportLocalEulerAngles[eulerAngleIndex], wormholeAngle - WormholeAngleBuffer, wormholeAngle + WormholeAngleBuffer))
                    {
                        anyWithinAngleRange = false;
                        break;
                    }
                }

                if (anyWithinAngleRange)
                {
                    _exitWormholes[wormholeIndex].gameObject.SetActive(false);
                }
                else
                {
                    // Active state is set both ways, so a repeat run can turn back on an exit
                    // hidden earlier.
                    _exitWormholes[wormholeIndex].gameObject.SetActive(true);
                }
            }
        }
    }
}
