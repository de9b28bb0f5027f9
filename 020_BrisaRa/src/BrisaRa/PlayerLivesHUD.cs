/*
 * Shows one player's remaining lives as a row of icons that fade in when the count changes and
 * fade out afterwards, unless settings keep them on screen. Initialize stores the camera, owner
 * and game state, builds the icons and marks the last fade-in as long past. SetMaxLives rebuilds
 * the icon set, and SetNumLives toggles icons and restarts or extends the fade-in timer.
 * RefreshPositionAndVisibility multiplies a time-based alpha by a distance-based alpha. In
 * world-space mode, it also moves the row to the player's screen position and scales it by
 * distance.
 */
using FG.Common;
using BrisaRa.UI;
using Rennelor.Tools.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class PlayerLivesHUD : GameplayViewModel
    {
        [HeaderAttribute("Prefabs")]
        [SerializeField]
        PlayerLifeIconHUD _lifeIconPrefab;
        
        [HeaderAttribute("References")] 
        [SerializeField] private Canvas _canvas;
        [SerializeField] private CanvasGroup _group;
        [SerializeField] private Transform _lifeIconParent;

        [Tooltip("If true, this UI will try and follow its target player in the world. If false, this UI will allow itself to sit wherever in the HUD.")]
        [HeaderAttribute("Settings")] 
        [SerializeField] private bool _isWorldSpace = true;
        [SerializeField] private Vector3 _offsetFromPlayer = new Vector3(0, 2.2f, 0);
        [SerializeField] private PlayerLivesDisplaySettings _displaySettings = PlayerLivesDisplaySettings.Default();

        PlayerLifeIconHUD[] _lifeIcons;

        float _lastLivesFadeInTime = 0;

        CameraDirector _cameraDirector;

        FallGuysCharacterController _owningPlayer;

        LivesSystemManager _livesSystemManager;

        int _numLives;
        int _maxLives;
        IGameStateView _gameState;
        /// <summary>
        /// Visible while within VisibleDurationWithFades of the last fade-in, or whenever
        /// ShouldStayVisible holds for the current count.
        /// </summary>
        public bool IsVisibleOrPartlyVisible => (_gameState != null && _gameState.SimulationTime - _lastLivesFadeInTime <= _displaySettings.VisibleDurationWithFades) || ShouldStayVisible(_numLives);

        public bool IsUsingSharedSquadLives => _livesSystemManager && _livesSystemManager.IsUsingSharedSquadLives;

        void Awake()
        {
            _group.alpha = 0;
        }

        public void Initialize(CameraDirector cameraDirector, FallGuysCharacterController owningFgcc, int numLives, int maxLives)
        {
            _cameraDirector = cameraDirector;
            _owningPlayer = owningFgcc;
            _gameState = GameStateView.Instance;
            _livesSystemManager = LivesSystemManager.Instance;
            
            RaisePropertiesChanged(nameof(IsUsingSharedSquadLives));
            
            SetMaxLives(maxLives);
            SetNumLives(numLives);
            // Overwrites the time SetNumLives just set, so the row does not fade in on creation;
            // the huge elapsed time hides it unless ShouldStayVisible applies.
            _lastLivesFadeInTime = float.MinValue;
        }

        public void SetMaxLives(int inMaxLives)
        {
            // Old icons are destroyed before the array is replaced, so a rebuild does not leave
            // orphans under the parent.
            if (_lifeIcons != null)
            {
                for (var i = 0; i < _lifeIcons.Length; i++)
                {
                    if (_lifeIcons[i] != null)
                    {
                        Destroy(_lifeIcons[i].gameObject);
                    }
                }
            }

            _lifeIcons = new PlayerLifeIconHUD[inMaxLives];
            for (var i = 0; i < inMaxLives; i++)
            {
                _lifeIcons[i] = Instantiate(_lifeIconPrefab, _lifeIconParent);
            }

            _maxLives = inMaxLives;
        }

        public void RefreshPositionAndVisibility()
        {
            if (_displaySettings.ShowOnlyWithPlayerNames && !PlayerInfoHUDBase.ShowNames)
            {
                _group.alpha = 0;
                return;
            }
            
            var playerPos = _owningPlayer ? _owningPlayer.transform.position + _offsetFromPlayer : transform.position;

            // WorldToScreenPoint puts the distance from the camera in z. Outside world space, the
            // object's own position is used, including its z.
            var worldPos = _isWorldSpace ? _cameraDirector.MainNativeCam.WorldToScreenPoint(playerPos) : transform.position;
            var distFromCam = worldPos.z;

            var distFromClosePlayer = distFromCam;
            if (_isWorldSpace)
            {
                // This option measures fading from the close camera target instead of the camera,
                // but only when such a target exists.
                if (_displaySettings.UseMaxDistanceFromPlayerInsteadOfCamera && _cameraDirector.SelectedCloseCameraTarget)
                {
                    distFromClosePlayer = Vector3.Distance(_cameraDirector.SelectedCloseCameraTarget.transform.position, playerPos);
                }   
            }

            var timeSinceLastFadeIn = _gameState.SimulationTime - _lastLivesFadeInTime;

            float lifeDisplayAlpha = 1;
            // With VisibleDuration 2 and FadeDuration 0.5, alpha is 0.5 at 0.25 s, 1 at 1 s, 0.5
            // at 2.75 s and 0 from 3 s. The fade-out starts only after VisibleDuration plus
            // FadeDuration.
            if (!ShouldStayVisible(_numLives) && timeSinceLastFadeIn > _displaySettings.VisibleDuration + _displaySettings.FadeDuration) 
            {
                lifeDisplayAlpha = Mathf.Clamp01(1.0f - (timeSinceLastFadeIn - _displaySettings.VisibleDuration - _displaySettings.FadeDuration) / _displaySettings.FadeDuration);
            }
            else if (timeSinceLastFadeIn >= _displaySettings.FadeDuration)
            {
                lifeDisplayAlpha = 1.0f;
            }
            else
            {
                lifeDisplayAlpha = Mathf.Clamp01(timeSinceLastFadeIn / _displaySettings.FadeDuration);
            }

            var maxFadeAlpha = (_displaySettings.MaxVisibleDistance - _displaySettings.MaxDistanceFadeoutRange);
            // With MaxVisibleDistance 30 and fade range 5, the fade starts at 25: a distance of
            // 27.5 gives 0.5, 20 clamps to 1 and 30 gives 0.
            var distAlpha = Mathf.Clamp01(1.0f + (maxFadeAlpha - distFromClosePlayer) / _displaySettings.MaxDistanceFadeoutRange);
            // Also take into account min fade
            distAlpha = Mathf.Min(Mathf.Clamp01((distFromCam - _displaySettings.MinVisibleDistance - _displaySettings.MinDistanceFadeoutRange) / _displaySettings.MinDistanceFadeoutRange), distAlpha);
            
            // For the near fade, with MinVisibleDistance 1 and range 1, a camera distance of 2.5
            // gives 0.5, and 2 or less gives 0. The lower of the two distance alphas is then
            // multiplied by the time alpha.
            float totalAlpha = distAlpha * lifeDisplayAlpha;
            _group.alpha = totalAlpha;

            if (totalAlpha > 0 && _isWorldSpace)
            {
                // The screen x and y are kept, but z takes the parent's local z so the row stays
                // on the HUD plane instead of at camera depth.
                worldPos.z = transform.parent.localPosition.z;
                transform.position = worldPos;
                
                // The scale curve is sampled at distance divided by MaxVisibleDistance, so 15 of
                // 30 samples it at 0.5.
                transform.localScale = Vector3.one * _displaySettings.ScaleOverNormalizedDistance.Evaluate(distFromClosePlayer / _displaySettings.MaxVisibleDistance);
            }   
        }

        public void SetNumLives(int inNumLives)
        {
            if (_lifeIcons != null)
            {
                for (var i = 0; i < _lifeIcons.Length; i++)
                {
                    // The first inNumLives icons are enabled: 3 lives out of 5 enables icons 0 to
                    // 2. This assumes every icon still exists.
                    _lifeIcons[i].IsEnabled = (i < inNumLives);
                }
            }

            //Display when transitioning from invisible to visible.
            if (!IsVisibleOrPartlyVisible)
            {
                // Visibility is judged on the old count, since _numLives is assigned afterwards; a
                // hidden row starts a full fade-in from now.
                _lastLivesFadeInTime = _gameState.SimulationTime;
            }
            else
            {
                // An already visible row is backdated by at most FadeDuration, so it stays fully
                // opaque and its visible period restarts. For example, at time 10 with a 0.5 fade
                // it becomes 9.5 unless already later.
                _lastLivesFadeInTime = Mathf.Max(_gameState.SimulationTime - _displaySettings.FadeDuration, _lastLivesFadeInTime);
            }

            _numLives = inNumLives;
        }

        bool ShouldStayVisible(int atLifeCount)
        {
            // Always stays visible when display is not limited to life changes. Otherwise it stays
            // at or below CriticalLifeCount, or below the maximum, when the matching flags are
            // set: with critical 1 and max 3, one life stays shown.
            return _displaySettings.OnlyDisplayWhenLivesChanged == false || (_displaySettings.StayOnScreenWhenCritical && atLifeCount <= _displaySettings.CriticalLifeCount) || (_displaySettings.StayOnScreenWhenBelowMax && atLifeCount < _maxLives);
        }
    }
}
