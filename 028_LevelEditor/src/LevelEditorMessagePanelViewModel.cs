/*
 * Screen view model that accepts a MessagePanelData, exposes its ShowingMessages array as
 * Messages, and raises change notifications for all properties so bound views refresh.
 */
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UnityEngine;

public class LevelEditorMessagePanelViewModel : ScreenViewModel
{
	private MessagePanelData _data;

	private LevelEditorNavigationUIController _navController;
	private LevelEditorMessageData _messageData;

	public LevelEditorMessageViewModel.MessageViewModelData[] Messages { get; private set; }

	public override void SetData(object data)
	{
		// Requires the exact type; wrong data is logged and the earlier messages are kept.
		if (!data.GetType().Equals(typeof(MessagePanelData)))
		{
			GDbg.DebugLogError("LevelEditorMessagePanelViewModel data was not MessagePanelData");
			return;
		}

		_data = (MessagePanelData) data;
		Messages = _data.ShowingMessages;

		RaiseAllPropertiesChanged();
	}

	public struct MessagePanelData
	{
		public LevelEditorNavigationUIController NavigationController;
		public LevelEditorMessageViewModel.MessageViewModelData[] ShowingMessages;
	}
}
