/*
 * Plays particle effects from pools that are created under this object in Start. Awake stores the
 * instance in a static field, so the last instance to wake is the one Instance returns. PlayVFX
 * routes a type to its pool. Each pool reuses the first system that is not playing and, if
 * allowed, instantiates a new one when all are busy.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;

/// <summary>
/// Level Editor VFX Manager.
/// Plays pooled particle effects by type.
/// </summary>
public class LevelEditorVFX : MonoBehaviour
{
    /// <summary>
    /// Types of effect that can be played.
    /// </summary>
    public enum VFXType
    {
        None,

        Delete,
    }

    #region Singleton - Instance
    private static LevelEditorVFX _instance;
    /// <summary>
    /// Singleton instance of the LevelEditorVFX, set on Awake.
    /// </summary>
    public static LevelEditorVFX Instance
    {
        get { return _instance; }
    }
    #endregion

    [Header("VFX")]

    [SerializeField]
    private LevelEditorEffect _deleteEffect = null;

    #region MonoBehaviour functions
    /// <summary>
    /// Register this object as the singleton instance.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Spawn the pooled effects under this object.
    /// </summary>
    private void Start()
    {
        // _deleteEffect must be assigned in the inspector, because Initialize is called on it
        // unconditionally.
        _deleteEffect.Initialize(transform);
    }
    #endregion

    public void PlayVFX(VFXType type, Vector3 position, Vector3 eulerAngles)
    {
        // Types without a case here, such as None, play nothing.
        switch(type)
        {
            case VFXType.Delete:
                _deleteEffect.PlayEffect(position, eulerAngles);
                break;
        }
    }

    [System.Serializable]
    private class LevelEditorEffect
    {
        [SerializeField] private ParticleSystem _visualEffect = null;
        [SerializeField] private int _numberOfEffectsToSpawn = 10;
        [SerializeField] private VFXType _effectType = VFXType.None;
        [SerializeField] private bool _dynamicallyAddMoreEffects = true;

        private List<ParticleSystem> _effects = new List<ParticleSystem>();
        private Transform _parent = null;

        public void Initialize(Transform parent)
        {
            _parent = parent;
            // Pre-spawns the pool at the origin and deactivates each copy; PlayEffect activates
            // them on demand.
            for (int i = 0; i < _numberOfEffectsToSpawn; i++)
            {
                _effects.Add(Instantiate(_visualEffect, Vector3.zero, Quaternion.identity, _parent));
                _effects[i].gameObject.SetActive(false);
            }
        }

        public void PlayEffect(Vector3 position, Vector3 eulerAngles)
        {
            int effectsCount = _effects.Count;

            int i = 0;

            for (i = 0; i < effectsCount; i++)
            {
                // A system that was never played, or has finished, reports isPlaying as false and
                // is reused.
                if (!_effects[i].isPlaying)
                {
                    _effects[i].gameObject.SetActive(true);
                    _effects[i].transform.position = position;
                    _effects[i].transform.eulerAngles = eulerAngles;
                    _effects[i].Play();
                    break;
                }
            }

            // i equals the count only when the loop ran to the end without a break, meaning every
            // pooled system was busy. With dynamic adding off, the request is dropped. New systems
            // join the pool, so the pool grows to the peak number of simultaneous effects.
            if(i == effectsCount)
            {
                if(_dynamicallyAddMoreEffects)
                {
                    ParticleSystem newEffect = Instantiate(_visualEffect, position, Quaternion.Euler(eulerAngles), _parent);
                    newEffect.Play();
                    _effects.Add(newEffect);
                }
            }
        }
    }
}
