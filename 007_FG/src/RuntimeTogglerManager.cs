/*
 * Handles debug events that show or hide parts of the running scene. Awake subscribes one handler
 * per event through the Broadcaster and OnDestroy releases every handle. Most handlers find
 * GameObjects whose names contain a given string and flip their active state. Found objects are
 * kept in lists so that a second toggle can reach objects the first one deactivated.
 * TransitionScreenCleanUp empties those caches and resets the particle flag, so the next toggle
 * searches the scene again.
 */
using System;
using Events;
using System.Collections.Generic;
using System.Linq;
using FGDebug;
using MIVAREX.Utility;
using UnityEngine;

public class RuntimeTogglerManager : MonoBehaviour
{
    public string backgroundDefaultTag = "_FallGuy_Background_";
    public string _GeneratedMeshesTag = "GeneratedMeshes";
    public string _eliminationZoneTag = "KillZone";

    /// <summary>
    /// Grows across every name-based toggle and is only emptied by TransitionScreenCleanUp, so it
    /// can hold objects from several different names at once.
    /// </summary>
    private List<GameObject> _activeObjects     = new List<GameObject>();
    private List<GameObject> _changedGameObjects = new List<GameObject>();
    /// <summary>
    /// Cached because a tag search finds only active objects. Without this list, players hidden by
    /// one toggle could not be found to show again.
    /// </summary>
    private List<GameObject> _players           = new List<GameObject>();
    private List<GameObject> _runtimeObjects    = new List<GameObject>();

    private List<ParticleSystem> _particleSystems = new List<ParticleSystem>();
    /// <summary>
    /// True while this manager has turned environmental particles off. It picks which branch the
    /// next particle toggle takes.
    /// </summary>
    private bool   _disabledParticles = false;
    /// <summary>
    /// The name that _changedGameObjects was built for. When the requested name is unchanged, the
    /// cached list is reused instead of searched again.
    /// </summary>
    private string _cacheKeyWord      = "";
        
    //Subscribed events
    private EventSystem.Handle _debugToggleAllGeneratedMeshes;
    private EventSystem.Handle _debugToggleEnvironmentalParticles;
    private EventSystem.Handle _debugToggleBackground;
    private EventSystem.Handle _debugTogglePhysics;
    private EventSystem.Handle _debugToggleRemotePlayers;
    private EventSystem.Handle _debugToggleByString;
    private EventSystem.Handle _debugForceClearArrays;
    private EventSystem.Handle _debugToggleEliminationZone;

    private void Awake()
    {
        _debugToggleAllGeneratedMeshes  = Broadcaster.Instance.Register<GlobalDebug.DebugToggleGeneratedMeshes>(ToggleGeneratedMeshes);
        _debugToggleEnvironmentalParticles = Broadcaster.Instance.Register<GlobalDebug.DebugToggleEnvironmentalParticles>(ToggleEnvironmentalParticleSystems);
        _debugToggleBackground          = Broadcaster.Instance.Register<GlobalDebug.DebugToggleBackground>(ToggleBackground);
        _debugTogglePhysics             = Broadcaster.Instance.Register<GlobalDebug.DebugTogglePhysics>(TogglePhysics);
        _debugToggleRemotePlayers       = Broadcaster.Instance.Register<GlobalDebug.DebugToggleRemotePlayers>(ToggleRemotePlayers);
        _debugToggleByString            = Broadcaster.Instance.Register<GlobalDebug.DebugToggleObjectString>(ToggleByString);
        _debugForceClearArrays          = Broadcaster.Instance.Register<GlobalDebug.DebugForceClearArrays>(ForceClearTransition);
        _debugToggleEliminationZone     = Broadcaster.Instance.Register<GlobalDebug.DebugToggleEliminationZone>(ToggleEliminationZone);
    }

    private void OnDestroy()
    {
        Broadcaster.Instance?.Deregister(_debugToggleAllGeneratedMeshes);
        Broadcaster.Instance?.Deregister(_debugToggleEnvironmentalParticles);
        Broadcaster.Instance?.Deregister(_debugToggleBackground);
        Broadcaster.Instance?.Deregister(_debugTogglePhysics);
        Broadcaster.Instance?.Deregister(_debugToggleRemotePlayers);
        Broadcaster.Instance?.Deregister(_debugToggleByString);
        Broadcaster.Instance?.Deregister(_debugForceClearArrays);
        Broadcaster.Instance?.Deregister(_debugToggleEliminationZone);
    }

    /// <summary>
    /// The elimination-zone, generated-mesh and background toggles all go through
    /// FindAndToggleGameObject with their configured name string.
    /// </summary>
    private void ToggleEliminationZone(GlobalDebug.DebugToggleEliminationZone evt)
    {
        FindAndToggleGameObject(_eliminationZoneTag);
    }

    /// <summary>
    /// Fills the particle cache only while it is empty, so later particle toggles act on the
    /// systems found the first time. Returns false when nothing was found, and the caller then does
    /// nothing.
    /// </summary>
    private bool CacheParticleSystems()
    {
        if (_particleSystems.IsNullOrEmpty())
        {
            _particleSystems = Resources.FindObjectsOfTypeAll<ParticleSystem>().ToList();

            if (_particleSystems.IsNullOrEmpty())
            {
                GDbg.DebugLog("Particle System array is empty after trying to cache, Skipping.");
                return false;
            }
        }
        return true;
    }

    private void ToggleGeneratedMeshes(GlobalDebug.DebugToggleGeneratedMeshes evt)
    {
        GDbg.DebugLog("Disabling GeneratedMeshes.");
        FindAndToggleGameObject(_GeneratedMeshesTag);
    }

    private void ToggleBackground(GlobalDebug.DebugToggleBackground evt)
    {
        FindAndToggleGameObject(backgroundDefaultTag);
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, which lets a hidden object be
    /// found again. Both names are lower-cased, so this match ignores case.
    /// </summary>
    private List<GameObject> FindObjectsWithString(string gameObjectName)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>()
            .Where(obj => obj.name.ToLower().Contains(gameObjectName.ToLower())).ToList();
    }

    /// <summary>
    /// Flips each non-null object whose name contains gameObjectName. This name check is
    /// case-sensitive. The value "Players" skips the name check, so every object in the list is
    /// flipped. Returns whether any object changed.
    /// </summary>
    public bool ToggleObjectsInScene(List<GameObject> gameObjectList, string gameObjectName)
    {
        bool hasChanged = false;

        foreach (GameObject go in gameObjectList)
        {
            if (go != null && (go.name.Contains(gameObjectName) || gameObjectName == "Players"))
                {
                    GDbg.DebugLog("Switching GameObject found with name: " + go.name);
                    // This uses activeInHierarchy. An object under an inactive parent reads as
                    // inactive, so it is set active here but still stays hidden.
                    go.SetActive(!go.activeInHierarchy);
                    hasChanged = true;
                }
        }

        return hasChanged;
    }
    
    /// <summary>
    /// Adds each match to _activeObjects once, then passes the whole list to ToggleObjectsInScene
    /// with the name as a filter. Cached objects from other names are left alone. For example,
    /// "KillZone" finds "killzone_a" because the search ignores case, but the filter is
    /// case-sensitive, so that object is not toggled.
    /// </summary>
    private void FindAndToggleGameObject(string gameObjectName)
    {
        foreach (GameObject obj in FindObjectsWithString(gameObjectName))
        {
            if (!_activeObjects.Contains(obj))
            {
                _activeObjects.Add(obj);
            }
        }

        if (_activeObjects.IsNullOrEmpty())
            return;
            
        ToggleObjectsInScene(_activeObjects, gameObjectName);
    }

    private void ToggleRemotePlayers(GlobalDebug.DebugToggleRemotePlayers evt)
    {
        // Builds the cache only while it is empty. It takes every object tagged "Player" and keeps
        // only those on the "RemotePlayer" layer.
        if (_players.IsNullOrEmpty())
        {
            _players = GameObject.FindGameObjectsWithTag("Player").ToList();

            // ToList copies the matches first, so removing entries from _players does not change
            // the sequence being looped over.
            foreach (var player in _players.Where(player => !(player.layer == LayerMask.NameToLayer("RemotePlayer"))).ToList())
            {
                _players.Remove(player);
            }
        }
        
        // "Players" makes ToggleObjectsInScene flip every cached player whatever its name.
        ToggleObjectsInScene(_players, "Players");
    }

   private void ToggleByString(GlobalDebug.DebugToggleObjectString evt)
    {
        // The value "default" is treated as no request.
        if (evt.name == "default")
        {
            GDbg.DebugLog("Default value detected, skipping.");
            return;
        }
        
        // The cache is rebuilt only when the name changes. Sending the same name twice reuses the
        // same objects, so the second call undoes the first.
        if (_cacheKeyWord.IsNullOrEmpty() || _cacheKeyWord != evt.name)
        {
            _cacheKeyWord = evt.name;
            _changedGameObjects.Clear();
            
            foreach (GameObject obj in FindObjectsWithString(_cacheKeyWord))
            {
                if (obj != null && !_changedGameObjects.Contains(obj))
                {
                    _changedGameObjects.Add(obj);
                }
            }
        }

        if (_changedGameObjects.IsNullOrEmpty())
        {
            GDbg.DebugLog("No objects found with current string, check cases as this function is case sensitive");
            return;
        }
        
        foreach (var obj in _changedGameObjects)
        {
            // Each cached object is flipped on its own, so objects that began in different states
            // stay opposite to each other.
            obj.gameObject.SetActive(!obj.gameObject.activeInHierarchy);
        }
    }

    private void TogglePhysics(GlobalDebug.DebugTogglePhysics evt)
    {
        bool physicsToggle = false;
        // Only the first PhysicsSimulator found is changed. The log shows whether one was found,
        // not the new RunAutomatically value.
        PhysicsSimulator physicsSimulator = FindObjectOfType<PhysicsSimulator>();
        if (physicsSimulator != null)
        {
            PhysicsSimulator trimmedDown = physicsSimulator.GetComponent<PhysicsSimulator>();
            trimmedDown.RunAutomatically = !trimmedDown.RunAutomatically;
            physicsToggle = true;
        }
        GDbg.DebugLog($"Physics Toggled: {physicsToggle}");


    }

    private void ToggleEnvironmentalParticleSystems(GlobalDebug.DebugToggleEnvironmentalParticles evt)
    {
        if (!CacheParticleSystems()) return;

        foreach (var ps in _particleSystems)
        {
            if (ps != null)
            {
                // The main and emission module values pass their assignments through to the
                // particle system they came from.
                var main = ps.main; 
                var emission = ps.emission;
                   
                if (!_disabledParticles)
                {
                    // Turning play-on-awake, looping and emission off as well keeps systems from
                    // restarting on their own while they are disabled.
                    ps.Stop();
                    main.playOnAwake = false;
                    main.loop = false;
                    emission.enabled = false;
                }
                else
                {
                    ps.Play();
                    main.playOnAwake = true;
                    main.loop = true;
                    emission.enabled = true;
                }
            }
        }

        // The flag flips even when every cached system is null, so the next call always takes the
        // other branch.
        _disabledParticles = !_disabledParticles;
    }

    private void ForceClearTransition(GlobalDebug.DebugForceClearArrays evt)
    {
        TransitionScreenCleanUp();
    }
    
    /// <summary>
    /// Public so it can also be called directly, not only through the debug event. Resetting
    /// _disabledParticles means the next particle toggle disables particles again.
    /// </summary>
    public void TransitionScreenCleanUp()
    {
        _activeObjects.Clear();
        _players.Clear();
        _runtimeObjects.Clear();
        _particleSystems.Clear();
        _changedGameObjects.Clear();
        _disabledParticles = false;
        _cacheKeyWord = "";
    }
}
