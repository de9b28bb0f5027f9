/*
 * Raises or lowers two plinth root objects, either when a MainMenuPlinthRigSetStateEvent is
 * broadcast or when SetPlinthVisible is called directly. Awake registers OnSetState with the
 * broadcaster and OnDestroy removes it, so events are only handled while the component exists.
 * Each root that is assigned gets its own flag, and a missing root is skipped. A shown root moves
 * to local zero and a hidden one to the hide offset; only showing can be animated. The object's
 * active state is set as soon as the move begins.
 */
using DG.Tweening;
using Events;
using BrisaRa.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace BrisaRa
{
    public class MainMenuPlinthRig : MonoBehaviour
    {
        [Header("Plinth Animation")]
        [SerializeField]
        private TweenConfigSimple _showAnimationConfig = new()
        {
            duration = 0.35f,
            ease = Ease.OutCubic,
            isEnabled = true
        };

        [SerializeField]
        private GameObject _mainPlinthRoot;
        [SerializeField]
        private GameObject _partyPlinthRoot;
        [SerializeField]
        private Vector3 _hidePlinthLocalPosition = new(0f, -3f, 0f);

        private EventSystem.Handle? _setStateHandle;
        /// <summary>
        /// Invoked only when an animated show finishes, never on the instant path.
        /// </summary>
        [SerializeField]
        private UnityEvent _onTweenEnd;

        private void Awake()
        {
            Broadcaster.Instance.Register<MainMenuPlinthRigSetStateEvent>(OnSetState);
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister<MainMenuPlinthRigSetStateEvent> (OnSetState);
        }

        private void OnSetState(MainMenuPlinthRigSetStateEvent evt)
        {
            SetPlinthVisible(evt.showLocalCharacterPlinth, evt.showPartyMembersPlinth, evt.performAnimation);
        }

        /// <summary>
        /// Each flag applies only to its own root, so (true, false, true) animates the main plinth
        /// in and snaps the party plinth away.
        /// </summary>
        public void SetPlinthVisible(bool mainPlinthIsVisible, bool partyPlinthIsVisible, bool performAnimation)
        {
            if (_mainPlinthRoot != null)
            {
                SetGOVisible(_mainPlinthRoot, mainPlinthIsVisible, performAnimation);
            }

            if (_partyPlinthRoot != null)
            {
                SetGOVisible(_partyPlinthRoot, partyPlinthIsVisible, performAnimation);
            }
        }

        private void SetGOVisible(GameObject go, bool visible, bool performAnimation = true)
        {
            var targetLocalPos = visible
                ? Vector3.zero
                : _hidePlinthLocalPosition;

            // Hiding never animates: with visible false this is false, and the root snaps to the
            // hide offset before it is deactivated.
            var doAnimations = performAnimation && visible && _showAnimationConfig.isEnabled;

            if (doAnimations)
            {
                go.transform
                    .DOLocalMove(targetLocalPos, _showAnimationConfig.duration)
                    .SetEase(_showAnimationConfig.ease)
                    .OnComplete(() => {
                        _onTweenEnd?.Invoke();
                    });
            }
            else
            {
                go.transform.localPosition = targetLocalPos;
            }

            // Runs right after the tween starts, not when it ends, so a shown root is active for
            // the whole slide up.
            go.SetActive(visible);
        }
    }

    /// <summary>
    /// Event payload for the plinth rig; performAnimation defaults to true when the caller leaves
    /// it out.
    /// </summary>
    public readonly struct MainMenuPlinthRigSetStateEvent : IEvent
    {
        public readonly bool showLocalCharacterPlinth;
        public readonly bool showPartyMembersPlinth;
        public readonly bool performAnimation;

        public MainMenuPlinthRigSetStateEvent(bool showLocalCharacterPlinth, bool showPartyMembersPlinth, bool performAnimation = true)
        {
            this.showLocalCharacterPlinth = showLocalCharacterPlinth;
            this.showPartyMembersPlinth = showPartyMembersPlinth;
            this.performAnimation = performAnimation;
        }
    }
}
