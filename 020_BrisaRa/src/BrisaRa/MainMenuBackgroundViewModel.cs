/*
 * Switches the main menu between a 2D and a 3D background by fading the alpha of the 2D canvas
 * image's material, and freezes or resumes the expanding-circle animation. Switches are driven by
 * lobby show-selector view changes and top-bar menu changes. The 3D background shows only on
 * configured screens, and only when both the player's graphics option and a setting read at login
 * allow it. The fade-in and fade-out coroutine handles are shared state: only one fade runs at a
 * time, starting one direction stops the other, and the finished coroutine clears both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.UI;
using BrisaRa.UI;
using Rennelor.Tools.Utils;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Events;

namespace BrisaRa
{	
	public class MainMenuBackgroundViewModel : ViewModel
	{
		#region Private fields
		[DefaultToFirstInstance(typeof(PlayerProfile)), SerializeField]
		protected PlayerProfile _playerProfile;
		
		[SerializeField] private List<MainMenuViews> _3DBackgroundTopBarScreens;
		[SerializeField] private List<MainMenuLobbyShowSelectorViewModel.MenuScreens> _3DBackgroundMenus;
		
		[SerializeField] private Image _expandingCircleBg;
		[SerializeField] private Image _2dCanvasImage;
		#endregion
		#region Public properties
		public bool Show3DBackground
		{
			get { return _show3DBackground; }
			set
			{
				_show3DBackground = value;
				RaisePropertyChanged(nameof(Show3DBackground));
			}
		}
		#endregion
		#region Private fields
		private Coroutine _fadeInCoroutine;
		private Coroutine _fadeOutCoroutine;

		/// <summary>
		/// Circle time scale read from the material at start, and restored when the static
		/// background is turned off.
		/// </summary>
		private float _circleMovementSpeed;
		
		private Color _2dBackgroundColor;

		private const string CircleTimeScalePropertyName = "_TimeScale";
		private const string Background2DColourPropertyName = "_Color";
		
		private bool _show3DBackground;

		private bool _3dBackgroundEnabledOptions = false;
		/// <summary>
		/// Starts false and is set only when a login event arrives, so the 3D background stays
		/// hidden until then.
		/// </summary>
		private bool _3dBackgroundEnabledCms = false;
		#endregion

		#region Unity Callbacks
		private void Start()
		{
			// The view-switch subscription is made only if the menu manager service exists at
			// Start.
			if (ServiceLocator.Service<MainMenuManager>.Exists)
			{
				ServiceLocator.Service<MainMenuManager>.Get().MainMenuBuilder.MainMenuLobbyShowSelectorViewModel.SwitchableView.onSwitchedView += SwitchBackground;
			}

			Broadcaster.Instance.Register<LoginSuccessfulEvent>(GetCMSKillSwitch);
			Broadcaster.Instance.Register<TopBarMenuChangedEvent>(SwitchBackground);
			Broadcaster.Instance.Register<Toggle3DMenuBackground>(EnableBackground);
			Broadcaster.Instance.Register<ToggleStaticMenuBackground>(ToggleStaticBackground);

			_3dBackgroundEnabledOptions = _playerProfile.GraphicsSettings.Enable3DMenuBackground;		
			_circleMovementSpeed = _expandingCircleBg.materialForRendering.GetFloat(CircleTimeScalePropertyName);

			if (_playerProfile.GraphicsSettings.StaticMenuBackground)
			{
				_expandingCircleBg.materialForRendering.SetFloat(CircleTimeScalePropertyName, 0);
			}
		}

		protected override void OnDestroy()
		{			
			if (ServiceLocator.Service<MainMenuManager>.Exists)
			{
				ServiceLocator.Service<MainMenuManager>.Get().MainMenuBuilder.MainMenuLobbyShowSelectorViewModel.SwitchableView.onSwitchedView -= SwitchBackground;
			}
			Broadcaster.Instance.Deregister<TopBarMenuChangedEvent>(SwitchBackground);
			Broadcaster.Instance.Deregister<Toggle3DMenuBackground>(EnableBackground);
			Broadcaster.Instance.Deregister<LoginSuccessfulEvent>(GetCMSKillSwitch);
			Broadcaster.Instance.Deregister<ToggleStaticMenuBackground>(ToggleStaticBackground);
			base.OnDestroy();
		}

		private void GetCMSKillSwitch(LoginSuccessfulEvent e)
		{
			_3dBackgroundEnabledCms = PlayerTargetSettings.Menu3DBackgroundEnabled;
		}

		private void EnableBackground(Toggle3DMenuBackground e)
		{
			_3dBackgroundEnabledOptions = e.Enabled;
		}
		#endregion

		private void SwitchBackground(int index)
		{
			// The view index is cast to MenuScreens and looked up in the configured list.
			if (_3DBackgroundMenus.Contains((MainMenuLobbyShowSelectorViewModel.MenuScreens) index) && _3dBackgroundEnabledOptions && _3dBackgroundEnabledCms)
			{
				Display3DBackground();
			}
			else
			{
				Hide3dBackground();
			}
		}
		
		private void SwitchBackground(TopBarMenuChangedEvent e)
		{
			if (_3DBackgroundTopBarScreens.Contains(e.Screen) && _3dBackgroundEnabledOptions && _3dBackgroundEnabledCms)
			{
				Display3DBackground();
			}
			else
			{
				Hide3dBackground();
			}
		}

		public void Display3DBackground()
		{
			// Returns when the 3D background is already shown with no fade-out running, when a
			// fade-in is running, or when either flag is off. A running fade-out is stopped, and
			// the new fade starts from the current alpha.
			if(Show3DBackground && _fadeOutCoroutine == null
			   || _fadeInCoroutine != null
			   || !_3dBackgroundEnabledOptions
			   || !_3dBackgroundEnabledCms)
			{
				return;
			}

			if (_fadeOutCoroutine != null)
			{
				StopCoroutine(_fadeOutCoroutine);
				_fadeOutCoroutine = null;
			}
			
			// Show3DBackground turns true as the fade-in starts. On fade-out it turns false only
			// once the fade completes.
			_fadeInCoroutine = StartCoroutine(Fade2DCanvasCoroutine(0.0f, 0.4f));
			Show3DBackground = true;
		}

		public void Hide3dBackground()
		{
			// Returns when the background is already hidden or already fading out. Hiding is not
			// gated by the two enable flags.
			if (!Show3DBackground || _fadeOutCoroutine != null)
			{
				return;
			}

			if (_fadeInCoroutine != null)
			{
				StopCoroutine(_fadeInCoroutine);
				_fadeInCoroutine = null;
			}
			
			_fadeOutCoroutine = StartCoroutine(Fade2DCanvasCoroutine(1.0f, 0.4f, () => Show3DBackground = false));
		}

		private IEnumerator Fade2DCanvasCoroutine(float endValue, float duration, Action OnComplete = null)
		{
			var t = 0.0f;

			_2dBackgroundColor = _2dCanvasImage.materialForRendering.GetColor(Background2DColourPropertyName);
			var startValue = _2dBackgroundColor.a;
			// Scales duration by the remaining alpha distance so the fade rate stays constant.
			// Going from alpha 0.5 to 1 with 0.4 takes 0.2 s. When alpha is already at the target,
			// duration is 0, the loop is skipped and completion runs at once.
			duration = Mathf.Abs(startValue - endValue) * duration;
			
			while (t < duration)
			{
				t += Time.deltaTime;
				// t / duration can pass 1 on the last frame; Mathf.Lerp clamps, so alpha lands
				// exactly on the target.
				var alpha = Mathf.Lerp(startValue, endValue, t / duration);
				
				_2dCanvasImage.materialForRendering.SetColor(Background2DColourPropertyName,
				                                       new Color(_2dBackgroundColor.r, _2dBackgroundColor.g, _2dBackgroundColor.b, alpha));
				yield return null;
			}
			
			// Both handles are cleared on completion, which lets the guards in Display3DBackground
			// and Hide3dBackground accept the next request.
			OnComplete?.Invoke();
			_fadeInCoroutine = null;
			_fadeOutCoroutine = null;
		}
		
		private void ToggleStaticBackground(ToggleStaticMenuBackground e)
		{
			if (e.Enabled)
			{
				// A time scale of 0 freezes the circle; turning the static option off restores the
				// speed read at Start.
				_expandingCircleBg.materialForRendering.SetFloat(CircleTimeScalePropertyName, 0);
			}
			else
			{
				_expandingCircleBg.materialForRendering.SetFloat(CircleTimeScalePropertyName, _circleMovementSpeed);
			}
		}
	}
}
