/*
 * Keeps the store tab bar in step with the focused storefront. The tabs are the toggles under the
 * toggle group, collected one frame after Start and again one frame after each store load.
 * Previous/next input from player 0 and clicks on a toggle move a shared index and pass it to the
 * input handler's FocusStorefront, while focus changes reported by the handler only update the
 * toggle visuals. UpdateInput must be called from outside to poll the buttons.
 */
using System;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using Rewired;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Store
{
	public class SymphonyStoreNavBarViewModel : ViewModel
	{
		[SerializeField]
		private ToggleGroup _toggleGroup;
		[SerializeField]
		private SymphonyStoreInputHandler _symphonyStoreInputHandler;
		[ActionIdProperty(typeof(RewiredConsts.Action))]
		public int SelectPreviousAction = 156;
		[ActionIdProperty(typeof(RewiredConsts.Action))]
		public int SelectNextAction = 157;

		private UnityEngine.Events.UnityAction<bool>[] _toggleOnValueChangedActions;
		private Toggle[] _toggles;
		protected Player _rewiredPlayer;

		/// <summary>
		/// Static, so every instance shares the selected tab and the value outlives the instance
		/// that set it.
		/// </summary>
		private static int _currentIndex;

		private void Start()
		{
			// Without Rewired, _rewiredPlayer stays null and UpdateInput does nothing.
			if (Singleton<RewiredManager>.Instance.RewiredEnabled)
			{
				_rewiredPlayer = ReInput.players.GetPlayer(0);
			}

			Observable.NextFrame().Subscribe(x =>
			{
				LoadToggles();
				StorefrontUpdateExternally(0);
			});
		}

		private void OnEnable()
		{
			_symphonyStoreInputHandler.StorefrontFocusChanged += StorefrontUpdateExternally;
			Events.Broadcaster.Instance.Register<SymphonyStoreLoaded>(OnStorefrontsChanged);
		}

		private void OnDisable()
		{
			_symphonyStoreInputHandler.StorefrontFocusChanged -= StorefrontUpdateExternally;
			Events.Broadcaster.Instance.Deregister<SymphonyStoreLoaded>(OnStorefrontsChanged);
		}

		public void UpdateInput()
		{
			if (!_symphonyStoreInputHandler.enabled || _rewiredPlayer == null) return;

			// If both buttons go down in the same frame, only previous is handled.
			if (_rewiredPlayer.GetButtonDown(SelectPreviousAction))
			{
				SelectPreviousTab();
			}
			else if (_rewiredPlayer.GetButtonDown(SelectNextAction))
			{
				SelectNextTab();
			}
		}

		public void SelectPreviousTab()
		{
			if (_toggles == null || _toggles.Length == 0) return; // Protect against this being called without any tabs.

			PlayStoreTabAudio();

			// Wraps around: with 3 tabs, index 0 steps to -1 and becomes 2.
			_currentIndex--;
			if (_currentIndex < 0)
			{
				// Loop back around.
				_currentIndex = _toggles.Length - 1;
			}

			FocusSelectedStorefront(_currentIndex);
		}

		public void SelectNextTab()
		{
			if (_toggles == null || _toggles.Length == 0) return; // Protect against this being called without any tabs.

			PlayStoreTabAudio();

			_currentIndex++;
			if (_currentIndex >= _toggles.Length)
			{
				// Loop back around.
				_currentIndex = 0;
			}

			FocusSelectedStorefront(_currentIndex);
		}

		void Toggle_OnValueChanged(int index, bool value)
		{
			if (!value)
			{
				// Our toggle is now off so we don't care.
				return;
			}

			if (_currentIndex != index)	//play sound audio on tab index change
			{
				PlayStoreTabAudio();
			}
			
			_currentIndex = index;
			FocusSelectedStorefront(_currentIndex);
		}

		private void FocusSelectedStorefront(int index)
		{
			_toggles[index].isOn = true;
			_symphonyStoreInputHandler.FocusStorefront(index);
		}

		private void StorefrontUpdateExternally(int index)
		{
			// Stored before the toggle check so RefreshToggles can later restore this tab.
			_currentIndex = index;

			if (_toggles == null || _toggles.Length == 0) return;
			// Set without notify so Toggle_OnValueChanged does not run, play a sound or refocus
			// the handler; the TweenOnToggle that each toggle needs is driven by hand instead.
			_toggles[index].SetIsOnWithoutNotify(true);
			_toggles[index].GetComponent<TweenOnToggle>().ToggleValueChanged(_toggles[index]);
		}

		private void LoadToggles()
		{
			if (_toggleGroup != null)
			{
				_toggles = _toggleGroup.GetComponentsInChildren<Toggle>();
				if (_toggles != null && _toggles.Length > 0)
				{
					_toggleOnValueChangedActions = new UnityEngine.Events.UnityAction<bool>[_toggles.Length];
					for (int i = 0; i < _toggles.Length; i++)
					{
						// A for loop's variable is shared by all iterations, so capturing it would
						// give every listener the final count.
						int tabIndex = i; // Need to make a copy.
						_toggleOnValueChangedActions[i] = (value) => Toggle_OnValueChanged(tabIndex, value);
						_toggles[i].onValueChanged.AddListener(_toggleOnValueChangedActions[i]);
					}
				}
			}
		}

		private void OnStorefrontsChanged(SymphonyStoreLoaded evt)
		{
			Observable.NextFrame().Subscribe(x => { RefreshToggles(); });
		}

		private void RefreshToggles()
		{
			LoadToggles();

			// Clamps an index left past the end of a shorter tab list: index 4 with 3 tabs becomes
			// 2; with no tabs it resets to 0 without focusing.
			if (_currentIndex >= _toggles.Length)
			{
				if (_toggles.Length == 0)
				{
					_currentIndex = 0;
				}
				else
				{
					_currentIndex = _toggles.Length - 1;
					FocusSelectedStorefront(_currentIndex);
				}
			}
			else
			{
				FocusSelectedStorefront(_currentIndex);
			}
		}

		private void PlayStoreTabAudio()
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.StoreTab, Vector3.zero);
		}
	}
}
