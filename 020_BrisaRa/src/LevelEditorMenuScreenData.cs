/*
 * Value bundle handed to the level editor menu's SetData, which takes the top bar object from it.
 */
using FG.Common;
using UnityEngine;

public struct LevelEditorMenuScreenData
{
	public PlinthController PlinthController;

	public GameObject TopBar;

	public LevelEditorMenuScreenData(PlinthController plinthController, GameObject topBar)
	{
		PlinthController = plinthController;
		TopBar = topBar;
	}
}
