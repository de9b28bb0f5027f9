/*
 * Extends an emote option view with d-pad icons showing which direction slots hold this option.
 * RefreshDPadIcons hides every icon, then compares the option with four slot selections. Those
 * selections come from a given emotes section, or else from the player profile's saved choices.
 * Setting an option broadcasts a refresh event instead of refreshing directly. Cleanup hides the
 * icons again.
 */
using System;
using FG.Common;
using Events;
using UnityEngine;

namespace BrisaRa.Customiser
{
	public class CustomiserEmoteOptionViewModel : EmoteOptionViewModel
	{
		/// <summary>
		/// The background is shown alongside a direction icon only when touch controls are in use.
		/// </summary>
		[SerializeField] private GameObject _dpadIconBackground;
		[SerializeField] private GameObject _dpadIconTop;
		[SerializeField] private GameObject _dpadIconRight;
		[SerializeField] private GameObject _dpadIconBottom;
		[SerializeField] private GameObject _dpadIconLeft;
		
		[Space]
		[DefaultToFirstInstance(typeof(PlayerProfile))]
		[SerializeField] private PlayerProfile _playerProfile;

		#region DPad Icons
		private void EnableDpadIcon(DPadIconDirection dpadDirection)
		{
			switch (dpadDirection)
			{
				case DPadIconDirection.Top:
					_dpadIconTop.SetActive(true);
					break;
				case DPadIconDirection.Right:
					_dpadIconRight.SetActive(true);
					break;
				case DPadIconDirection.Bottom:
					_dpadIconBottom.SetActive(true);
					break;
				case DPadIconDirection.Left:
					_dpadIconLeft.SetActive(true);
					break;
				default:
					// Any value outside the four directions throws rather than being ignored.
					throw new ArgumentOutOfRangeException(nameof(dpadDirection), dpadDirection, null);
			}

			_dpadIconBackground.SetActive(RewiredManager.ShouldUseTouchControls());
		}

		private void DisableDpadIcons()
		{
			_dpadIconBackground.SetActive(false);
			_dpadIconTop.SetActive(false);
			_dpadIconRight.SetActive(false);
			_dpadIconBottom.SetActive(false);
			_dpadIconLeft.SetActive(false);
		}
		#endregion
		
		protected override void SetOptionImplementation(EmotesOption emotesOption)
		{
			base.SetOptionImplementation(emotesOption);
			// Requests the refresh by broadcast after the base handling instead of calling
			// RefreshDPadIcons here.
			Broadcaster.Instance.Broadcast(new EmotesDPadRefreshIconsEvent());
		}
		
		public void RefreshDPadIcons(CustomiserEmotesSection emotesSection)
		{
			// Hiding everything first clears stale icons, and with no option set all stay hidden.
			DisableDpadIcons();

			if (EmoteOption == null)
			{
				return;
			}
			
			CustomisationSelections customisationSelections = _playerProfile.CustomisationSelections;
			// A null section, or a null selection in it, falls back to the saved slot.
			EmotesOption dpadUp = emotesSection?.SelectedOptionUp ?? customisationSelections.EmoteTopOption;
			EmotesOption dpadDown = emotesSection?.SelectedOptionBottom ?? customisationSelections.EmoteBottomOption;
			EmotesOption dpadLeft = emotesSection?.SelectedOptionLeft ?? customisationSelections.EmoteLeftOption;
			EmotesOption dpadRight = emotesSection?.SelectedOptionRight ?? customisationSelections.EmoteRightOption;

			// Each slot is checked separately, so an option in both Up and Left lights two icons.
			if (dpadUp == EmoteOption)
			{
				EnableDpadIcon(DPadIconDirection.Top);
			}

			if (dpadDown == EmoteOption)
			{
				EnableDpadIcon(DPadIconDirection.Bottom);
			}

			if (dpadLeft == EmoteOption)
			{
				EnableDpadIcon(DPadIconDirection.Left);
			}

			if (dpadRight == EmoteOption)
			{
				EnableDpadIcon(DPadIconDirection.Right);
			}
		}

		public override void Cleanup()
		{
			base.Cleanup();
			// The icons are hidden here so that none stay shown after cleanup.
			DisableDpadIcons();
		}
	}
}
