/*
 * Base for focus groups that share a MenuInputHandler: each enabled group subscribes to its move
 * events, and only a group whose HasFocus is true reacts. A move first asks the subclass to move
 * inside the group through TryMoveRight and its siblings, which return false here. On false, focus
 * goes to the matching neighbour reference, whose SetFocusTo...Implementation receives this group
 * as the previous one. SetFocus(true) normally clears focus from every other active
 * FocusableGroup, keeping one focused group at a time, and disabling a group drops its focus.
 */
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace BrisaRa.Store
{
    public abstract class FocusableGroup : MonoBehaviour
    {
        [FormerlySerializedAs("inputHandler")]
        [SerializeField]
        protected MenuInputHandler _inputHandler;
        [Tooltip("Just on the case you need to identify a focusable group")]
        [SerializeField]
        private string _focusableId = string.Empty;
        protected bool _hasFocus;
        
        /// <summary>
        /// When true, gaining focus calls SetFocus(false) on every other FocusableGroup that
        /// FindObjectsOfType returns, which leaves out inactive objects; subclasses can set it
        /// false to let several groups hold focus.
        /// </summary>
        protected bool _disableOtherFocusablesWhenFocused = true;
        
        [Header("Navigation")] 
        public FocusableGroup rightFocusable;
        public FocusableGroup leftFocusable;
        public FocusableGroup topFocusable;
        public FocusableGroup bottomFocusable;
        public string FocusableId
        {
            get
            {
                return _focusableId;
            }
            private set
            {
                _focusableId = value;    
            }
        }
        
        private int _focusFrame;
        /// <summary>
        /// All groups hear the same input event; when one hands focus to another during that event,
        /// the new group's _focusFrame equals the current frame, so if its handler runs later in
        /// the same invocation it does nothing, and one right press cannot skip across two groups.
        /// </summary>
        public bool HasFocus => _hasFocus && _focusFrame != Time.frameCount; // prevent the call of SetFocus if different groups
        /// <summary>
        /// A neighbour failing this check is skipped by SetFocusTo...Focusable, and that move has
        /// no effect.
        /// </summary>
        public virtual bool CanBeFocused => enabled && gameObject.activeInHierarchy;

        public void SetInputHandler(MenuInputHandler inputHandler)
        {
            _inputHandler = inputHandler;
        }

        /// <summary>
        /// _inputHandler must be assigned before the component is enabled, since it is used here
        /// without a null check.
        /// </summary>
        protected virtual void OnEnable()
        {
            _inputHandler.onMoveRight += OnMoveRight;
            _inputHandler.onMoveLeft += OnMoveLeft;
            _inputHandler.onMoveUp += OnMoveUp;
            _inputHandler.onMoveDown += OnMoveDown;
        }
        
        protected virtual void OnDisable()
        {
            _inputHandler.onMoveRight -= OnMoveRight;
            _inputHandler.onMoveLeft -= OnMoveLeft;
            _inputHandler.onMoveUp -= OnMoveUp;
            _inputHandler.onMoveDown -= OnMoveDown;

            // Dropping focus here means a disabled group does not stay focused.
            SetFocus(false);
        }

        protected virtual void OnMoveRight()
        {
            if (!HasFocus)
                return;
            
            // The neighbour is tried only when the in-group move fails and the reference is set.
            if (!TryMoveRight() && rightFocusable != null)
            {
                SetFocusToRightFocusable();
            }
        }
        protected virtual void OnMoveLeft()
        {
            if (!HasFocus)
                return;
            
            if (!TryMoveLeft() && leftFocusable != null)
            {
                SetFocusToLeftFocusable();
            }
        }
        protected virtual void OnMoveUp()
        {
            if (!HasFocus)
                return;
            
            if (!TryMoveUp() && topFocusable != null)
            {
                SetFocusToTopFocusable();
            }
        }
        protected virtual void OnMoveDown()
        {
            if (!HasFocus)
                return;
            
            if (!TryMoveDown() && bottomFocusable != null)
            {
                SetFocusToBottomFocusable();
            }
        }

        protected virtual bool TryMoveRight()
        {
            return false;
        }
        protected virtual bool TryMoveLeft()
        {
            return false;
        }
        protected virtual bool TryMoveUp()
        {
            return false;
        }
        protected virtual bool TryMoveDown()
        {
            return false;
        }

        /// <summary>
        /// Callers check rightFocusable for null first; the navigation sound plays only when
        /// CanBeFocused passes.
        /// </summary>
        protected void SetFocusToRightFocusable()
        {
            if (!rightFocusable.CanBeFocused)
                return;
            rightFocusable.SetFocusToRightFocusableImplementation(this);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation);
        }
        /// <summary>
        /// Default entry just focuses the group; FocusableCarousel overrides these entry hooks to
        /// choose which item to highlight.
        /// </summary>
        protected virtual void SetFocusToRightFocusableImplementation(FocusableGroup previousFocusable)
        {
            SetFocus(true);
        }
        
        protected void SetFocusToLeftFocusable()
        {
            if (!leftFocusable.CanBeFocused)
                return;
            
            leftFocusable.SetFocusToLeftFocusableImplementation(this);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation);
        }
        protected virtual void SetFocusToLeftFocusableImplementation(FocusableGroup previousFocusable)
        {
            SetFocus(true);
        }
        
        protected void SetFocusToTopFocusable()
        {
            if (!topFocusable.CanBeFocused)
                return;

            topFocusable.SetFocusToTopFocusableImplementation(this);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation);
        }
        protected virtual void SetFocusToTopFocusableImplementation(FocusableGroup previousFocusable)
        {
            SetFocus(true);
        }
        protected void SetFocusToBottomFocusable()
        {
            if (!bottomFocusable.CanBeFocused)
                return;

            bottomFocusable.SetFocusToBottomFocusableImplementation(this);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation);
        }
        protected virtual void SetFocusToBottomFocusableImplementation(FocusableGroup previousFocusable)
        {
            SetFocus(true);
        }
        
        public virtual void SetFocus(bool hasFocus, bool skipSFX = false)
        {
            if (_hasFocus == hasFocus)
                return;    // Already the same focus
            
            // Other groups are cleared before _hasFocus is set on this one.
            if (hasFocus && _disableOtherFocusablesWhenFocused)
            {
                foreach (var focusable in FindObjectsOfType<FocusableGroup>())
                {
                    if (focusable == this)
                    { 
                        continue; 
                    }
                    
                    focusable.SetFocus(false, skipSFX);
                }
            }
            _hasFocus = hasFocus;
            
            if (_hasFocus)
            {
                // Recording the frame makes HasFocus false until the next frame.
                _focusFrame = Time.frameCount;
            }
        }
    }
}
