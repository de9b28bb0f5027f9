using System.Collections;
using UnityEngine;

/*
    Controls particles. 
    Detaches the object this script is attached to from its parent so that it can perfom a final animation, 
    then disables and destroys it when finished playing its final animation.
*/

public class DetachParticlesFromParentAndDestroy : MonoBehaviour
{
    [Tooltip("We will attach the transform where this script lives, to the parent of the transform set on this variable"), SerializeField]
    private Transform _tranformToGetParent;

    [SerializeField] private bool _setAsFirstSibling;
    [SerializeField] private bool _setAsLastSibling;

    private ParticleSystem[] _particleSystems;

    private void Start()
    {
        // Found before detaching, so it includes every child system that will finish the effect.
        _particleSystems = this.GetComponentsInChildren<ParticleSystem>();

        if (_tranformToGetParent == null)
        {
            // With no target set, the object is moved up to its grandparent, one level higher. It
            // keeps playing after its old parent goes away.
            _tranformToGetParent = this.transform.parent;
        }

        //detach from parent
        this.transform.SetParent(_tranformToGetParent.parent);

        // First sibling wins if both flags are set.
        if (_setAsFirstSibling)
        {
            this.transform.SetAsFirstSibling();
        }
        else
        if (_setAsLastSibling)
        {
            this.transform.SetAsLastSibling();
        }

        StartCoroutine(DestroyGameObjectWhenParticlesFinished());
    }

    private IEnumerator DestroyGameObjectWhenParticlesFinished()
    {
        if (_particleSystems != null && _particleSystems.Length > 0)
        {
            // Wait for all particle systems to finish playing
            foreach (var particleSystem in _particleSystems)
            {
                // Waits on each system in turn. The total wait ends when the last one stops, since
                // systems that already stopped pass through at once.
                yield return new WaitWhile(() => particleSystem.isPlaying);
            }
        }

        Destroy(gameObject);
    }
}
