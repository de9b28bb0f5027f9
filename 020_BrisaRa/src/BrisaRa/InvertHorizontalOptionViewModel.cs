/*
 * Toggles horizontal axis inversion by setting the invert flag on Rewired element maps for two
 * actions, on the mouse or joystick maps depending on keyboard mode. The shown state is read back
 * from the first map of the first listed action. This read happens on enable and whenever a
 * controller connects or disconnects, so the row follows what the maps currently hold. Toggling
 * and resetting change the local flag first and then push it to every matching map.
 */
using Rewired;

namespace BrisaRa
{
    public class InvertHorizontalOptionViewModel : ControlsOptionViewModel
    {
        /// <summary>
        /// The listed actions are inverted together; only the first one is read to get the current
        /// state.
        /// </summary>
        static readonly int[] HorizontalActionMapsToConfigure = new int[]
        {
            5,
            102
        };

        const bool DEFAULT_INVERT_HORIZONTAL_OPTION = false;
        
        bool _invertX = DEFAULT_INVERT_HORIZONTAL_OPTION;
        bool _currentInvertX = DEFAULT_INVERT_HORIZONTAL_OPTION;

        bool InvertX
        {
            get { return _invertX; }
            set
            {
                _invertX  = value;
                // Setting InvertXStr only raises a change notification, because its getter always
                // recomputes the key from InvertX.
                InvertXStr = value ? OnLocalisationKey : OffLocalisationKey;
            }
        }
        
        public string InvertXStr
        {
            get
            {
                return InvertX ? OnLocalisationKey : OffLocalisationKey;
            }
            set
            {
                RaisePropertyChanged("InvertXStr", value);
            }
        }
        
        public override string TrackingID => "Invert X";
        public override string TrackingOldValue => _currentInvertX.ToString();
        public override string TrackingNewValue => InvertX.ToString();

        void OnEnable()
        {
            ReInput.ControllerConnectedEvent += OnControllerChanged;
            ReInput.ControllerDisconnectedEvent += OnControllerChanged;
            
            GetInvertAxisData();
            
            // The snapshot is taken after the maps are read, so HasOptionsChanged compares against
            // the state the row was entered with.
            _currentInvertX = InvertX;
        }

        void OnDisable()
        {
            ReInput.ControllerConnectedEvent -= OnControllerChanged;
            ReInput.ControllerDisconnectedEvent -= OnControllerChanged;
        }

        void OnControllerChanged(Rewired.ControllerStatusChangedEventArgs args)
        {
            GetInvertAxisData();
        }

        void GetInvertAxisData()
        {
            ControllerType controllerType = GetControllerType();
            
            ActionElementMap axisXMap = RewiredPlayer.controllers.maps.GetFirstElementMapWithAction(controllerType, HorizontalActionMapsToConfigure[0], false);
            // If no map is found, InvertX keeps its previous value.
            if (axisXMap != null)
            {
                InvertX = axisXMap.invert;
            }
        }

        public void ToggleInvertX()
        {
            InvertX = !InvertX;
            IterateActionMaps(InvertX);
        }

        public override void ResetToDefaults()
        {
            InvertX = DEFAULT_INVERT_HORIZONTAL_OPTION;
            IterateActionMaps(InvertX);
        }

        void IterateActionMaps(bool mapping)
        {
            for (int i = 0; i < HorizontalActionMapsToConfigure.Length; ++i)
            {
                // Cleared for each action so that every pass sees only that action's maps.
                _reusableMapsList.Clear();
                RewiredPlayer.controllers.maps.GetElementMapsWithAction(GetControllerType(), HorizontalActionMapsToConfigure[i], false, _reusableMapsList);

                for (int e = 0; e < _reusableMapsList.Count; ++e)
                {
                    // Writes straight onto the map objects returned for the player.
                    _reusableMapsList[e].invert = mapping;
                }
            }
        }

        public override bool HasOptionsChanged()
        {
            return _currentInvertX != InvertX;
        }
    }
}
