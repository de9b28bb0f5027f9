/*
 * Turns a radial menu definition into an ItemData array, one element per button holding its array
 * index, and publishes it through ButtonDefinitions. The static helpers show, hide or refresh this
 * screen through the UIManager singleton. UpdateRadialMenu does nothing when the screen is not
 * found.
 */
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public class LevelEditor_RadialMenuViewModel : ScreenViewModel
{
	#region Properties
	public LevelEditor_RadialMenuItemViewModel.ItemData[] ButtonDefinitions { get; private set; }
	#endregion
	 // --------------------------------------------------------------- 
	// SetData

	#region SetData
	public override void SetData(object data)
	{
		base.SetData(data);

		if (!(data is Data))
		{
			GDbg.DebugLogError("LevelEditor_RadialMenuItemViewModel data was not RadialData");
			return;
		}

		_radialData = (Data)data;

		// A null definition leaves the previous ButtonDefinitions in place.
		if (_radialData.definition.IsNull())
		{
			GDbg.DebugLogError("LevelEditor_RadialMenuItemViewModel definition was null");
			return;
		}
		SetButtonDefinitions(_radialData.definition.RadialDefinitions);
	}
	#endregion
	 // --------------------------------------------------------------- 
	// Setup buttons

	#region Setup Buttons
	private void SetButtonDefinitions(LevelEditor_RadialMenuButtonDefinition[] radialDefinitions)
	{
		ButtonDefinitions = new LevelEditor_RadialMenuItemViewModel.ItemData[radialDefinitions.Length];

		for (int i = 0; i < radialDefinitions.Length; i++)
		{
			// Array elements are variables, so calling the struct's SetData here writes into the
			// stored element rather than into a copy; index i becomes the ButtonIndex that each
			// item later broadcasts.
			ButtonDefinitions[i].SetData(radialDefinitions[i], i);
		}
		
		RaisePropertyChanged(() => ButtonDefinitions);		 // Force update;
	}

	#endregion
	// ---------------------------------------------------------------
	// Data instances	
	#region Radial data instances
	public static void ShowRadialMenu(LevelEditor_RadialMenuDefinition definition)
	{
		Data radialData;
		// Assigning the struct's only field makes the local definitely assigned without calling a
		// constructor.
		radialData.definition = definition;

		Singleton<UIManager>.Instance.ShowScreen<LevelEditor_RadialMenuViewModel>(new ScreenMetaData()
		{
			Data = radialData,
		});
	}

	public static void CloseRadialMenu()=> Singleton<UIManager>.Instance.HideScreen<LevelEditor_RadialMenuViewModel>(ScreenStackType.Default);

	public static void UpdateRadialMenu(LevelEditor_RadialMenuDefinition definition)
	{
		LevelEditor_RadialMenuViewModel screen = Singleton<UIManager>.Instance.GetScreen<LevelEditor_RadialMenuViewModel>();
				
		if(screen.IsNotNull())
		{
			Data newData;
			newData.definition = definition;
			// Runs SetData again, which rebuilds the whole ItemData array from the new definition.
			screen.SetData(newData);
		}
	}
	#endregion
	// ---------------------------------------------------------------
	// Data
	#region Data
	public struct Data
	{
		public LevelEditor_RadialMenuDefinition definition;
	}
	#endregion

	// ---------------------------------------------------------------
	// Fields
	private Data _radialData;
}
