/*
 * An Animator state behaviour that drives a vertex animation shader by writing frame and blend
 * values into a MaterialPropertyBlock on the animator's own Renderer. OnStateEnter reads the
 * renderer's current block and initialises the chosen mode, OnStateUpdate advances it every frame
 * and OnStateExit leaves a final frame; each pushes the block back through SetMaterialProperties.
 * The modes hold a frame, loop a range, blend to a target frame over time, play a range once and
 * hold, or play part of a first range and blend into a second. Update and exit rely on enter
 * having found a Renderer.
 */
using System;
using UnityEngine;

namespace TechArt.VAT
{
    public class VertexAnimationState : StateMachineBehaviour
    {
        /// <summary>
        /// Shader property ids cached once and shared by every instance.
        /// </summary>
        private static readonly int _blendToFrameParam = Shader.PropertyToID("_BlendToFrame");
        private static readonly int _blendActiveParam = Shader.PropertyToID("_ActivateBlend");
        private static readonly int _currentFrameParam = Shader.PropertyToID("_CurrentFrame");
        private static readonly int _blendProgressParam = Shader.PropertyToID("_BlendProgress");

        private enum VatStateBehaviour
        {
            Static,
            Loop,
            Blend,
            Play,
            Transition
        }

        [SerializeField] private VatStateBehaviour _behaviour;
        [SerializeField] private float _staticFrame;
        [SerializeField] private bool _useCustomStartFrame;

        [SerializeField] private float _blendStartFrame;
        [SerializeField] private float _blendTargetFrame;
        [SerializeField] private float _playStartFrame;
        [SerializeField] private float _playEndFrame;

        [SerializeField] private float _firstAnimStart;
        [SerializeField] private float _firstAnimEnd;
        [SerializeField] private float _secondAnimStart;
        [SerializeField] private float _secondAnimEnd;

        [SerializeField] private float _blendDuration = 1f;
        [SerializeField]
        [Tooltip("This is the normalized value as to where the transition should start")]
        private float _normalisedFirstAnimEnd;

        [SerializeField]
        [Tooltip("This is how many frames should the transition last for")]
        private float _transitionDuration;
        [SerializeField]
        [Tooltip("This is an additional offset for when the transition starts")]
        private float _normalisedOffset;
        private float _transitionTriggerFrame;
        private float _frameOffset;
        private float _transitionPercent;
        private float _blendTarget;
        private float _transitionProgress;
        private float _anim1Frame;
        private float _anim2Frame;
        private float _secondAnimProgress;

        private float _progress;

        /// <summary>
        /// Read from the renderer on enter, so values a previous state left, such as the current
        /// frame, carry into this one.
        /// </summary>
        private MaterialPropertyBlock _propertyBlock;
        private Renderer _renderer;

        private bool _isPlaying;
        public bool IsPlaying => _isPlaying;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _isPlaying = true;
            // Without a Renderer on the animator's object, nothing is initialised and the block is
            // not rebuilt.
            if (animator.gameObject.TryGetComponent<Renderer>(out Renderer rend))
            {
                _propertyBlock = new MaterialPropertyBlock();

                _renderer = rend;
                _renderer.GetPropertyBlock(_propertyBlock);

                switch (_behaviour)
                {
                    case VatStateBehaviour.Static:
                        SetCurrentFrame(_staticFrame);
                        break;
                    case VatStateBehaviour.Loop:
                        break;
                    case VatStateBehaviour.Blend:
                        // Without a custom start, the blend begins from the frame already in the
                        // block, i.e. wherever the previous state stopped.
                        var blendStartFrame = _useCustomStartFrame ? _blendStartFrame : GetCurrentFrame() ;
                        SetBlendTarget(_blendTargetFrame);
                        SetCurrentFrame(blendStartFrame);
                        SetBlendEnabled(1f);
                        SetBlendProgress(0f);
                        break;
                    case VatStateBehaviour.Play:
                        SetCurrentFrame(_playStartFrame);
                        break;
                    case VatStateBehaviour.Transition:
                        _transitionProgress = 0f;
                        
                        var firstAnimationDuration = _firstAnimEnd - _firstAnimStart;
                        // Example: first range 0 to 100 with normalised end 0.8 gives trigger
                        // frame 80; offset 0.1 gives 10, and second start 200 with duration 15
                        // gives blend target 225. The same duration is later divided into elapsed
                        // seconds for the blend.
                        _transitionTriggerFrame = _firstAnimStart + (firstAnimationDuration * _normalisedFirstAnimEnd);
                        _frameOffset = firstAnimationDuration * _normalisedOffset;
                        _blendTarget = _secondAnimStart + _frameOffset + _transitionDuration;
                        _transitionPercent = 0f;
                        _progress = 0f;

                        SetBlendEnabled(0f);
                        SetBlendProgress(0f);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                SetMaterialProperties();
            }
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            switch (_behaviour)
            {
                case VatStateBehaviour.Static:
                    // Rewrites the held frame only when it has drifted more than 0.001.
                    if (Math.Abs(GetCurrentFrame() - _staticFrame) > 1e-3)
                    {
                        SetCurrentFrame(_staticFrame);
                    }

                    break;
                case VatStateBehaviour.Loop:
                    // PlayUpdate treats progress as the fraction of the range per second times
                    // state speed, so any range length takes 1 / speed seconds.
                    var updatedloopFrame = PlayUpdate(_playStartFrame, _playEndFrame, stateInfo.speed);
                    var closenessAccuracy = UnityEngine.Mathf.Abs(updatedloopFrame - _playEndFrame);
                    // Wraps when within one frame of the end or past it, e.g. range 0 to 60 at
                    // progress 0.99 gives 59.4 and restarts at 0 with progress reset.
                    if (closenessAccuracy < 1f || _progress >= 1f)
                    {
                        SetCurrentFrame(_playStartFrame);
                        _progress = 0f;
                    }
                    else
                    {
                        SetCurrentFrame(updatedloopFrame);
                    }

                    break;
                case VatStateBehaviour.Blend:
                    _progress += Time.deltaTime;
                    // Here _progress counts seconds, e.g. 0.5 seconds with a 1 second duration
                    // gives blend progress 0.5.
                    float blendProgress = Mathf.Clamp01(_progress / _blendDuration);
                    SetBlendProgress(blendProgress);
                    break;
                case VatStateBehaviour.Play:
                    var updatedplayFrame = PlayUpdate(_playStartFrame, _playEndFrame, stateInfo.speed);
                    var absClosenessAcc = Math.Abs(updatedplayFrame - _playEndFrame);
                    // Once at the end, the end frame is rewritten each update while _progress
                    // keeps growing.
                    if (absClosenessAcc < 1f || _progress >= 1f)
                    {
                        SetCurrentFrame(_playEndFrame);
                        // Holds on the end frame, which SetMaterialProperties then applies for
                        // this update.
                        break;
                    }
                    SetCurrentFrame(updatedplayFrame);
                    break;
                case VatStateBehaviour.Transition:
                    // The first range plays until it reaches the trigger frame; _anim1Frame is
                    // reset only on exit.
                    if(_anim1Frame < _transitionTriggerFrame)
                    {
                        _anim1Frame = PlayUpdate(_firstAnimStart, _firstAnimEnd, stateInfo.speed);
                        SetCurrentFrame(_anim1Frame);
                    }
                    else
                    {
                        // Target and blend flag are rewritten every frame past the trigger;
                        // progress is elapsed seconds over _transitionDuration.
                        SetBlendTarget(_blendTarget);
                        SetBlendEnabled(1f);

                        _transitionProgress += Time.deltaTime;
                        float transitionProgress = Mathf.Clamp01(_transitionProgress / _transitionDuration);
                        SetBlendProgress(transitionProgress);
                        // At 99 percent or more the blend is switched off and the second range
                        // plays from the blend target.
                        if( Math.Abs(transitionProgress - 1f) < 0.01f )
                        {
                            SetCurrentFrame(_blendTarget);
                            SetBlendEnabled(0f);
                            _secondAnimProgress += Time.deltaTime;
                            // Advances by the fraction of the remaining range per second, e.g.
                            // target 225, end 300, after 0.4 seconds gives 255; past the end it is
                            // pinned to the end frame, and only the last SetCurrentFrame before
                            // the push counts.
                            var anim2 = _blendTarget + ((_secondAnimEnd - _blendTarget) * _secondAnimProgress);
                            SetCurrentFrame(anim2);
                            if (anim2 > _secondAnimEnd)
                            {
                                SetCurrentFrame(_secondAnimEnd);
                            }
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            SetMaterialProperties();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            switch (_behaviour)
            {
                case VatStateBehaviour.Static:
                    break;
                case VatStateBehaviour.Loop:
                    _progress = 0f;
                    break;
                case VatStateBehaviour.Blend:
                    // Leaves the target frame with blending off, so a following Blend state
                    // without a custom start reads this frame.
                    SetCurrentFrame(_blendTargetFrame);
                    SetBlendEnabled(0f);
                    SetBlendProgress(0f);
                    break;
                case VatStateBehaviour.Play:
                    SetCurrentFrame(_playEndFrame);
                    break;
                case VatStateBehaviour.Transition:
                    // Resets every transition counter so the next entry starts the first range
                    // again.
                    SetCurrentFrame( _secondAnimStart);
                    SetBlendEnabled(0f);
                    SetBlendProgress(0f);
                    _transitionProgress = 0f;
                    _secondAnimProgress = 0f;
                    _anim1Frame = 0f;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            SetMaterialProperties();

            // Reset for every mode so the next entry starts from zero progress.
            _progress = 0f;
            _isPlaying = false;
        }

        /// <summary>
        /// Linear and unclamped, so progress above 1 gives frames beyond endFrame; callers catch
        /// that case.
        /// </summary>
        private float PlayUpdate(float startFrame, float endFrame, float stateSpeed)
        {
            _progress += Time.deltaTime * stateSpeed;
            return startFrame + ((endFrame - startFrame) * _progress);
        }

        /// <summary>
        /// Getters read the cached block, which holds the values read on enter plus any set since,
        /// not necessarily what the renderer currently shows.
        /// </summary>
        public float GetCurrentFrame()
        {
            return _propertyBlock.GetFloat(_currentFrameParam);
        }

        public float GetBlendEnabled()
        {
            return _propertyBlock.GetFloat(_blendActiveParam);
        }

        public float GetBlendTarget()
        {
            return _propertyBlock.GetFloat(_blendToFrameParam);
        }

        public float GetBlendProgress()
        {
            return _propertyBlock.GetFloat(_blendProgressParam);
        }

        /// <summary>
        /// Setters change only the cached block; nothing reaches the renderer until
        /// SetMaterialProperties.
        /// </summary>
        private void SetCurrentFrame(float value)
        {
            _propertyBlock.SetFloat(_currentFrameParam, value);
        }

        private void SetBlendEnabled(float value)
        {
            _propertyBlock.SetFloat(_blendActiveParam, value);
        }

        private void SetBlendTarget(float value)
        {
            _propertyBlock.SetFloat(_blendToFrameParam, value);
        }

        private void SetBlendProgress(float value)
        {
            _propertyBlock.SetFloat(_blendProgressParam, value);
        }

        /// <summary>
        /// Pushes every pending value to the renderer at once, ending each enter, update and exit.
        /// </summary>
        private void SetMaterialProperties()
        {
            _renderer.SetPropertyBlock(_propertyBlock);
        }
    }
}
