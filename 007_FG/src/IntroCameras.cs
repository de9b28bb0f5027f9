using System.Collections;
using System.Collections.Generic;
using System;
using Cinemachine;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine.Playables;
using UnityEngine;
using Rennelor.Tools.Utils;
using Rennelor.Logging;


/**
 * This script controls the intro level cameras
 */
public class IntroCameras : FGBehaviour
{
    private PlayableDirector _introDirector;
    private CinemachineVirtualCameraBase[] _cameras;
    private Action _onCompleteAction;
    private Animator _introSequenceAnimator;

    [SerializeField] private float _uiDisplayTime = 20f;

    public float Duration => (float)_introDirector.duration;
    public PlayState State => _introDirector.state;
    readonly Vector3 OffscreenUIPos = new Vector3(-2000f, 0f, 0f);

    [SerializeField] private bool _useShadowTransitions = true;
    [SerializeField] private float _maxShadowDistance = 180f;
    private float _minShadowDistance = 0f;

    public void Stop() {
        _introDirector?.Stop();
    } 
    
    public bool HasIntroSequenceConfigured => _introDirector != null && _cameras != null && _cameras.Length > 0;
    public void Play(float speed = 1f)
    {
        GDbg.assert(_introDirector != null, "Can't play intro cameras without a PlayableDirector");
        EnableCameras(true);

        _introDirector.stopped += HandleCamerasStopped;
        // Rebuilding resets the graph so a reused director replays from the start with correct
        // timing.
        _introDirector.RebuildGraph(); // ensure if we reuse the intro cameras the timing is approapriate

        // Speed is applied to the root playable after the rebuild, since a rebuild would discard
        // it.
        _introDirector.playableGraph.GetRootPlayable(0).SetSpeed(speed);
        _introDirector.Play();
    }

    public void EnableCameras(bool enabled)
    {
        gameObject.SetActive(enabled); // since we're only calling this on it, also enable it!

        foreach (var cam in _cameras)
        {
            cam.enabled = enabled;
            cam.gameObject.SetActive(enabled);
        }


    }
    public void SetOnCompleteAction(Action action)
    {
        _onCompleteAction = action;
    }

    void Awake()
    {
        _introDirector = GetComponent<PlayableDirector>();
        _introSequenceAnimator = GetComponent<Animator>();


        _cameras = GetComponentsInChildren<CinemachineVirtualCameraBase>();



        if (_useShadowTransitions)
        {
            // The quality setting is saved so it can be restored after the fade and on destroy.
            _minShadowDistance = QualitySettings.shadowDistance;
            QualitySettings.shadowDistance = _maxShadowDistance;
            StartCoroutine(ShadowDistanceTime());
        }

    }

    IEnumerator ShadowDistanceTime()
    {
        // Waits the timeline duration at normal speed; if a sped-up Play stops sooner, the stop
        // handler restores the distance.
        yield return CoroutineUtils.WaitForSeconds.Get(Duration);

        MTLog.Debug.Log(Category.RendererUI, "Starting shadow transition");
        yield return TransitionShadowDistance();
        QualitySettings.shadowDistance = _minShadowDistance;
    }

    IEnumerator TransitionShadowDistance()
    {
        float elapsedTime = 0;
        float duration = 1; // lerp over 1 second

        while (elapsedTime < duration)
        {
            QualitySettings.shadowDistance = Mathf.Lerp(_maxShadowDistance, _minShadowDistance, elapsedTime / duration);
            // Time runs three times fast, so the nominal one-second fade takes about a third of a
            // second.
            elapsedTime += Time.deltaTime * 3f;
            yield return new WaitForEndOfFrame();

            if (elapsedTime >= 0.9) // Actually quit slightly early to prevent any shadow flickering from the tween
            {
                break;
            }
        }
    }

    void HandleCamerasStopped(PlayableDirector director)
    {
        if (_onCompleteAction != null)
        {
            // Cleared after invoking so the action runs only once, even if OnDestroy follows.
            _onCompleteAction?.Invoke();
            _onCompleteAction = null;
        }

        _introDirector.stopped -= HandleCamerasStopped; //Stop listening as it should only happen once

        // Disabling the animator freezes characters in the pose the intro left them.
        _introSequenceAnimator.enabled = false; // ensure the character animation controllers stay in a safe state
        if (_useShadowTransitions) // deactivating below ends the fade coroutine, so restore the distance here
        {
            QualitySettings.shadowDistance = _minShadowDistance;
        }
        EnableCameras(false); // calls gameobject.setActive, incase anything happened and we're actually stil lrunning this
    }


    private void OnDestroy()
    {
        if (_onCompleteAction != null)
        {
            MTLog.Debug.LogWarning(Category.RendererUI, $"OnDestroy, calling the registered _onCompleteAction action from OnDestroy which should not happen!");
            _onCompleteAction?.Invoke();
            _onCompleteAction = null;
        }



        if (_useShadowTransitions) // revert as the next level might not use shadows
        {
            QualitySettings.shadowDistance = _minShadowDistance;
        }
    }

}
