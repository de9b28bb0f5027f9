/*
 * A motor function state that ends itself once an Animator state has played through. Each
 * UpdateState first waits until the watched layer reports the target state hash. It then returns
 * NextState, which is the owner's inactive state by default, on the first frame that layer shows
 * any other state. An optional time limit can end the state earlier, and Begin resets the tracking
 * so each entry waits afresh.
 */
using UnityEngine;

namespace FG.Common.Character.MotorSystem
{
    public abstract class MotorFunctionExitAfterAnim : MotorFunctionState
    {
        protected abstract int AnimStateHash { get; }
        protected virtual string AnimLayerName { get { return BaseLayer; } }

        protected virtual int NextState { get { return InactiveStateID(); } }

        protected bool HasEnteredState { get => _hasEnteredState; }
        protected float AnimProgress { get => _animProgress; }

        private const string BaseLayer = "Base Layer";
        private int _animStateHash;
        private int _animLayerIndex;

        private float _animProgress = 0.0f;

        private bool _hasEnteredState = false;

        /// <summary>
        /// A value of zero or below turns the time limit off. For example, SetMaxExitTime(2) makes
        /// UpdateState return NextState once TimeActiveLocal passes 2 seconds, whether or not the
        /// animation has run.
        /// </summary>
        private float _maxExitTime = -1f;

        protected MotorFunctionExitAfterAnim(bool isServerOnlyUpdateState = false,
                                             bool supportManagedUpdateLocal = false,
                                             bool supportManagedFixedUpdateLocal = false,
                                             bool supportManagedUpdateRemote = false,
                                             bool supportServerStateChangedCallback = false) : base(isServerOnlyUpdateState, supportManagedUpdateLocal, supportManagedFixedUpdateLocal, supportManagedUpdateRemote, supportServerStateChangedCallback)
        {
        }

        protected override void Init()
        {
            base.Init();

            ChangeWaitForAnimStateName(AnimStateHash);
        }

        protected void ChangeWaitForAnimStateName(int animStateHash)
        {
            _animStateHash = animStateHash;
            // The layer index is looked up from AnimLayerName only here. A later change to
            // AnimLayerName takes effect only on the next call to this method.
            _animLayerIndex = MotorAgent.Animator.GetLayerIndex(AnimLayerName);
        }

        protected void SetMaxExitTime(float maxExitTime)
        {
            _maxExitTime = maxExitTime;
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _hasEnteredState = false;
            _animProgress = 0.0f;
        }

        public override int UpdateState()
        {
            if (_maxExitTime > 0f && TimeActiveLocal > _maxExitTime)
                return NextState;

            AnimatorStateInfo animatorInfo = MotorAgent.Animator.GetCurrentAnimatorStateInfo(_animLayerIndex);

            if (!_hasEnteredState)
            {
                // wait for the char to enter animation.
                if (animatorInfo.shortNameHash == _animStateHash)
                    _hasEnteredState = true;
            }
            else
            {
                // The state ends when the layer leaves the hash, not when normalizedTime reaches
                // 1. An animation that loops or holds on its last frame therefore keeps this state
                // active until the Animator moves on or the time limit hits.
                if (animatorInfo.shortNameHash != _animStateHash)
                {
                    _animProgress = 1.0f;
                    return NextState;
                }
                _animProgress = animatorInfo.normalizedTime;
            }

            // The base class returns IDNone, which means stay in this state.
            return base.UpdateState();
        }

        protected bool CheckHasEnteredState()
        {
            return MotorAgent.Animator.GetCurrentAnimatorStateInfo(_animLayerIndex).shortNameHash == _animStateHash;
        }
    }
}
