/*
 * Connects customiser selection events to the FallguyCustomisationHandler on the same GameObject.
 * Awake registers four Broadcaster handlers and OnDestroy deregisters them with the stored
 * handles. Each handler forwards the selected option to the matching customisation call. Update
 * also polls a debug flag. When the flag is set, and the customisation handler is not visible
 * while waiting for costumes, a coroutine starts that periodically broadcasts a randomise event on
 * the Outfits screen. OnDisable stops that coroutine.
 */
using System.Collections;
using FG.Common;
using FG.Common.ServiceLocator;
using BrisaRa.Customiser;
using Events;
using FGDebug;
using UnityEngine;

namespace BrisaRa
{
	[RequireComponent(typeof(FallguyCustomisationHandler))]
	public class CostumeMenuVisualsHandler : MonoBehaviour
	{
		private FallguyCustomisationHandler _customisationHandler;
		/// <summary>
		/// These handles are kept so that OnDestroy releases exactly these subscriptions.
		/// </summary>
		private EventSystem.Handle _colourChangeEvent;
		private EventSystem.Handle _patternChangeEvent;
		private EventSystem.Handle _costumeChangeEvent;
		private EventSystem.Handle _faceplateChangeEvent;

		/// <summary>
		/// Non-null while a randomise routine is tracked, which keeps a second routine from
		/// starting.
		/// </summary>
		private Coroutine _debugRandomiseCostumeCoroutine;

		private void Awake()
		{
			_customisationHandler = GetComponent<FallguyCustomisationHandler>();
			// The subscriptions are made in Awake and released only in OnDestroy, so they last
			// across enable and disable cycles.
			_colourChangeEvent = Broadcaster.Instance.Register<OnColourOptionSelected>(UpdateColourOption);
			_patternChangeEvent = Broadcaster.Instance.Register<OnPatternOptionSelected>(UpdatePatternTexture);
			_costumeChangeEvent = Broadcaster.Instance.Register<OnCostumeOptionSelected>(UpdateCostumeOption);
			_faceplateChangeEvent = Broadcaster.Instance.Register<OnFaceplateOptionSelected>(UpdateFaceplateOption);
		}

	    private void Update()
	    {
	        Debug_CheckToStartRandomisingCostume();
	    }

	    private void OnDisable()
		{
			if (_debugRandomiseCostumeCoroutine != null)
			{
				StopCoroutine(_debugRandomiseCostumeCoroutine);
				// Clearing the field lets Debug_CheckToStartRandomisingCostume start a new routine
				// after the component is re-enabled.
				_debugRandomiseCostumeCoroutine = null;
			}
		}

		private void OnDestroy()
		{
			Broadcaster.Instance.Deregister(_colourChangeEvent);
			Broadcaster.Instance.Deregister(_patternChangeEvent);
			Broadcaster.Instance.Deregister(_costumeChangeEvent);
			Broadcaster.Instance.Deregister(_faceplateChangeEvent);
		}

		public void UpdatePatternTexture(OnPatternOptionSelected skinOptionEvent)
		{
			this._customisationHandler.UpdatePatternTexture(skinOptionEvent.SkinPatternOption);
		}

		public void UpdateColourOption(OnColourOptionSelected colourEvent)
		{
			// Uses the option's implicit bool conversion; a missing option is ignored and nothing
			// is forwarded.
			if (!colourEvent.ColourOption)
				return;

			this._customisationHandler.UpdateColourOption(colourEvent.ColourOption);
		}

		public void UpdateCostumeOption(OnCostumeOptionSelected costumeEvent)
		{
			this._customisationHandler.UpdateCostumeOption(costumeEvent.CostumeOption, false);
		}

		public void UpdateFaceplateOption(OnFaceplateOptionSelected faceplateEvent)
		{
			this._customisationHandler.UpdateFaceplateColours(faceplateEvent.FaceplateOption);
		}

	    private void Debug_CheckToStartRandomisingCostume()
	    {
	        // Skips the check when debugging is off, when the handler is visible while waiting for
	        // costumes, or when a routine is already running.
	        if (!GlobalDebug.DebugRandomiseCustomiserItems || _customisationHandler.VisibleWhileWaitingForCostumes || _debugRandomiseCostumeCoroutine != null)
	            return;

	        var mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();

	        // If any link in this chain is missing, it returns and tries again on the next Update.
	        if (mainMenuManager == null || mainMenuManager.MainMenuBuilder == null || mainMenuManager.MainMenuBuilder.CustomiserMenuViewModel == null)
	            return;

	        // The screen is captured once when the routine starts, and the routine never reads it
	        // again.
	        _debugRandomiseCostumeCoroutine = StartCoroutine(Debug_RandomiseCostumeRoutine(mainMenuManager.MainMenuBuilder.CustomiserMenuViewModel.CurrentScreen));
	    }

	    private IEnumerator Debug_RandomiseCostumeRoutine(CustomiserScreens currentCustomiserScreen)
	    {
	        CustomiserRandomiseEvent evt = new CustomiserRandomiseEvent();
	        // One wait instruction is reused; Reset rearms it for the next pass.
	        WaitForSecondsRealtime waitInstruction = new WaitForSecondsRealtime(0.2f);

	        while (GlobalDebug.DebugRandomiseCustomiserItems)
	        {
	            // While a costume is loading, the loop only yields one frame at a time, so
	            // broadcasts pause. Otherwise it waits 0.2 real seconds, unaffected by timeScale,
	            // before it broadcasts.
	            if (!_customisationHandler.IsWaitingForCostume())
	            {
	                yield return waitInstruction;

	                if (currentCustomiserScreen == CustomiserScreens.Outfits)
	                    Broadcaster.Instance.Broadcast(evt);

	                waitInstruction.Reset();
	            }

	            yield return null;
	        }
	    }
	}
}
