using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using Events;

/// <summary>
/// Message list binding that keeps panel order matching the incoming array, reuses removed panels
/// from a pool and announces closes itself.
/// </summary>
public class LevelEditorMessageCollectionBinding : CollectionBinding
{
	private Dictionary<int, int> _idsToIndex = new Dictionary<int, int>();
	private Queue<ViewModel> _disabledPool = new Queue<ViewModel>();
	private List<LevelEditorMessageViewModel.MessageViewModelData> _showingMessages;
	private Transform _topLeavingMessage;

	protected override void Start()
	{
		base.Start();
		
		Broadcaster.Instance.Register<EditorMessageUIRemoveEvent>(OnMessageRemoved);
	}

	protected override void HandleChanged(IEnumerable value)
	{
		if (value.GetType() != typeof(LevelEditorMessageViewModel.MessageViewModelData[]))
		{
			GDbg.DebugLogError(
				$"Trying to setup MessageCollectionBinding with incorrect type, expected {typeof(LevelEditorMessageViewModel.MessageViewModelData[])} got {value.GetType()}");
			return;
		}

		LevelEditorMessageViewModel.MessageViewModelData[] messages = (LevelEditorMessageViewModel.MessageViewModelData[]) value;
		// Order matters: removals use the old id-to-index map, and CreateMissingMessages rebuilds
		// that map from the new array before sorting uses it.
		RemoveInvalidMessages(ref messages);
		CleanDisabledInstances();
		CreateMissingMessages(ref messages);
		SortInstances(ref messages);


		_showingMessages = new List<LevelEditorMessageViewModel.MessageViewModelData>(messages);
	}

	private void CleanDisabledInstances()
	{
		//go through current binding instance viewmodels and disable invalids
		for (int i = _instances.Count - 1; i >= 0; --i)
		{
			ViewModel instance = _instances[i];
			if (Helpers.IsNull(instance) || instance.GetType() != typeof(LevelEditorMessageViewModel) || !instance.gameObject.activeInHierarchy)
			{
				// _showingMessages must line up one-to-one with _instances for index i to refer to
				// the same message.
				if (_showingMessages[i].HudMessage.IsTopMessage)
				{
					_topLeavingMessage = _instances[i].transform;
				}

				_idsToIndex.Remove(_showingMessages[i].MessageUIId);
				_instances.RemoveAt(i);
				_showingMessages.RemoveAt(i);
			}
		}
	}

	private void RemoveInvalidMessages(ref LevelEditorMessageViewModel.MessageViewModelData[] incomingMessages)
	{
		//If we don't have any incoming messages, we need to clear our list
		if (Helpers.IsNull(_showingMessages) || _showingMessages.Count <= 0)
			return;

		//check what the new messages are
		HashSet<int> newMessages = new HashSet<int>();
		bool topRemoved = false;
		foreach (LevelEditorMessageViewModel.MessageViewModelData incomingMessage in incomingMessages)
		{
			newMessages.Add(incomingMessage.MessageUIId);
			// Despite its name, this is true when the incoming set contains a top message.
			topRemoved |= incomingMessage.HudMessage.IsTopMessage;
		}

		//check what the previous messages should be removed
		List<LevelEditorMessageViewModel.MessageViewModelData> messagesToRemove = new List<LevelEditorMessageViewModel.MessageViewModelData>();
		foreach (LevelEditorMessageViewModel.MessageViewModelData showingMessage in _showingMessages)
		{
			if (!newMessages.Contains(showingMessage.MessageUIId))
			{
				messagesToRemove.Add(showingMessage);
			}
		}

		// Sorted ascending and removed from the back, so each removal leaves the smaller indices
		// still to be removed valid.
		messagesToRemove.Sort(CompareByAvailIndexes);

		//go through backwards removing myself from the list,
		//the actual removal will happen later
		for (int i = messagesToRemove.Count - 1; i >= 0; --i)
		{
			int messageIndex = _idsToIndex[messagesToRemove[i].MessageUIId];
			ViewModel messageInstance = _instances[messageIndex];
			//we need to do notify the messages ourselves - this is BAD
			_instances.RemoveAt(messageIndex);
			_showingMessages.RemoveAt(messageIndex);
			_idsToIndex.Remove(messagesToRemove[i].MessageUIId);

			//decapitations need an early exit, if the ToplLeaving message was disabled this frame, we must leave right away
			//rather than do an animation, to allow the playmode to enter properly
			bool leaveInstantly = messagesToRemove[i].AnimateLeave == false || ( messagesToRemove[i].HudMessage.IsTopMessage && topRemoved);
			Broadcaster.Instance.Broadcast(new EditorMessageUICloseEvent(messagesToRemove[i].MessageUIId, leaveInstantly));
		}
	}

	private int CompareByAvailIndexes(LevelEditorMessageViewModel.MessageViewModelData x, LevelEditorMessageViewModel.MessageViewModelData y)
	{
		return _idsToIndex[x.MessageUIId].CompareTo(_idsToIndex[y.MessageUIId]);
	}

	private void CreateMissingMessages(ref LevelEditorMessageViewModel.MessageViewModelData[] incomingMessages)
	{
		_idsToIndex.Clear();
		//Build list of current instances
		HashSet<int> currentMessages = new HashSet<int>();
		if (Helpers.IsNotNull(_showingMessages))
		{
			foreach (LevelEditorMessageViewModel.MessageViewModelData showingMessage in _showingMessages)
			{
				currentMessages.Add(showingMessage.MessageUIId);
			}
		}

		//find instances that dont already exist
		for (int i = 0; i < incomingMessages.Length; i++)
		{
			LevelEditorMessageViewModel.MessageViewModelData messageViewModel = incomingMessages[i];
			// Maps each id to its position in the incoming array; SortInstances uses this as the
			// sibling order.
			_idsToIndex[messageViewModel.MessageUIId] = i;
			if (messageViewModel.HudMessage.IsTopMessage)
			{
				// A new top message cancels pinning the leaving one to the front.
				_topLeavingMessage = null;
			}

			if (!currentMessages.Contains(messageViewModel.MessageUIId))
			{
				CreateMessage(messageViewModel, i);
			}
		}
	}

	private void SortInstances(ref LevelEditorMessageViewModel.MessageViewModelData[] incomingMessages)
	{

		for (int i = 0; i < _instances.Count; i++)
		{
			var instance = _instances[i];
			if (Helpers.IsNull(instance) || instance.GetType() != typeof(LevelEditorMessageViewModel) || !instance.gameObject.activeInHierarchy)
				continue;

			var levelEditorMessage = (LevelEditorMessageViewModel)instance;
			int messageId = levelEditorMessage.MessageData.MessageUIId;

			//this index has a message not in the list - probably in a disabled list, this is okay
			if (!_idsToIndex.ContainsKey(messageId))
				continue;
			
			instance.transform.SetSiblingIndex(_idsToIndex[messageId]);
		}

		//move the top message to the first sibling always
		if(Helpers.IsNotNull(_topLeavingMessage))
			_topLeavingMessage.SetAsFirstSibling();
	}

	private void CreateMessage(LevelEditorMessageViewModel.MessageViewModelData message, int index)
	{
		ViewModel newMessage;
		//if we have a message that is disabled, reenable it
		if (_disabledPool.Count > 0)
		{
			// Pooled panels are reused first; the queue is filled only by
			// EditorMessageUIRemoveEvent.
			newMessage = _disabledPool.Dequeue();
		}

		//otherwise we spawn a new one
		else
		{
			newMessage = Instantiate(Prefab, transform);
		}

		//insert and place at the correct index
		_instances.Insert(index, newMessage);

		//spawn message data
		newMessage.SetData(message);
		newMessage.gameObject.SetActive(true);
	}

	private void RenameInstances()
	{
	}

	private void OnMessageRemoved(EditorMessageUIRemoveEvent removeEvent)
	{
		ViewModel instance = removeEvent.MessageObject.GetComponent<ViewModel>();
		if (instance != null)
		{
			if (instance.transform == _topLeavingMessage)
			{
				_topLeavingMessage = null;
			}
			
			// Only objects with a ViewModel are pooled; the panel stays in the queue until a new
			// message needs it.
			_disabledPool.Enqueue(instance);
		}
	}
}
