/*
 * Keeps the level editor's on-screen HUD message list and mirrors it into a message panel screen.
 * DisplayHudMessage decides whether a message is added or replaces another, sorts the list by type
 * priority and sends a snapshot to the panel. Removal can come from callers by key, from
 * HideHudMessages for timed messages, or from an EditorMessageUIRemoveEvent carrying a message UI
 * id. After each change, the key-to-positions map is rebuilt from _showingMessages so that per-key
 * counts and removals match the current order.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using Events;
using BrisaRa.UI.Core;
using FG.Common;
using Albenia.Framework;

/// <summary>
/// Manager for level editor HUD informational messages, such as the current placement mode,
/// whether or not there exist unsaved changes since the last save, etc.
/// </summary>
public class LevelEditorHUDMessageManager : MonoBehaviour
{
  [SerializeField] private LevelEditorMessageData _messageData = null;

  /// <summary>
  /// Cap on live messages. Once it is reached, a new message can only displace a timed one (see
  /// AddShowingMessageWithinLimits). The inspector limits it to 2–20.
  /// </summary>
  [SerializeField, Range(2, 20)] private int _maxMessages = 6;

  [SerializeField] private ScreenStackType _panelScreenStack = ScreenStackType.Default;

  /// <summary>
  /// Messages in display order. After ReorderMessages it holds top messages first, then untimed
  /// ones, then timed ones, and it is copied to an array for the panel.
  /// </summary>
  private List<LevelEditorMessageViewModel.MessageViewModelData> _showingMessages =
      new List<LevelEditorMessageViewModel.MessageViewModelData>();

  // Maps a message key to a list of indexes to its respective messages; this is used as a hacky
  // substitute for being able to elegantly track more than the label text assigned
  // to the message view model
  private Dictionary<string, List<int>> _indexesPerMessageType =
      new Dictionary<string, List<int>>();

  /// <summary>
  /// Only index 0 is checked; this relies on the sort placing any top message first.
  /// </summary>
  private bool HasTopMessage
  {
    get => _showingMessages.Count > 0 && _showingMessages[0].HudMessage.IsTopMessage;
  }

  /// <summary>
  /// True when the UI manager holds a message panel screen on the configured stack.
  /// </summary>
  private bool ShowingPanel
  {
    get =>
        Helpers.IsNotNull(
            Singleton<UIManager>.Instance.GetScreen<LevelEditorMessagePanelViewModel>(
                _panelScreenStack));
  }

  /// <summary>
  /// Registering here lets removal events raised by the panel (by message UI id) reach
  /// OnRemoveMessageEvent.
  /// </summary>
  private void Awake()
  {
    Broadcaster.Instance.Register<EditorMessageUIRemoveEvent>(OnRemoveMessageEvent);
  }

  /// <summary>
  /// Yields the level editor message panel screen, if it exists.
  /// </summary>
  public LevelEditorMessagePanelViewModel GetMessageScreen()
  {
    return Singleton<UIManager>.Instance.GetScreen<LevelEditorMessagePanelViewModel>(
        _panelScreenStack);
  }

  private int GetLiveMessageCount()
  {
    return _showingMessages.Count;
  }

  /// <summary>
  /// Returns the first message in list order that is timed and not a top message, or -1 if there is
  /// none. Timed messages sort last, so this is the earliest of them.
  /// </summary>
  private int GetTopmostTimedMessageIndex()
  {
    for (int i = 0; i < _showingMessages.Count; i++)
    {
      LevelEditorMessageData.HudMessageData message = _showingMessages[i].HudMessage;
      if (!message.IsTopMessage && message.IsTimed)
      {
        return i;
      }
    }

    return -1;
  }

  /// <summary>
  /// Pushes a snapshot of the current list to the panel. If the panel is on screen it is updated in
  /// place; otherwise it is opened without taking focus.
  /// </summary>
  private void UpdateMessageMenu()
  {
    LevelEditorMessagePanelViewModel.MessagePanelData data = new
        LevelEditorMessagePanelViewModel.MessagePanelData();
    data.NavigationController = LevelEditorManager.Instance.UI.NavigationUIController;
    data.ShowingMessages = _showingMessages.ToArray();

    LevelEditorMessagePanelViewModel screen = GetMessageScreen();

    if (ShowingPanel && Helpers.IsNotNull(screen))
    {
      screen.SetData(data);
      return;
    }

    Singleton<UIManager>.Instance.ShowScreen<LevelEditorMessagePanelViewModel>(
        new ScreenMetaData
        {
          Data = data,
          ScreenStack = _panelScreenStack,
          ShouldTakeFocus = false
        });
  }

  /// <summary>
  /// Does nothing when the panel is already up, so data is only sent when the panel is opened.
  /// </summary>
  public void ShowHudMessages()
  {
    if (ShowingPanel)
    {
      return;
    }

    UpdateMessageMenu();
  }

  public void HideHudMessages()
  {
    if (ShowingPanel)
    {
      Singleton<UIManager>.Instance.HideScreen<LevelEditorMessagePanelViewModel>(
          _panelScreenStack);
    }

    // Walks backward so that RemoveAt inside RemoveShowingMessage does not shift entries not yet
    // visited. Only timed messages are dropped; untimed ones remain for the next show.
    for (int i = _showingMessages.Count - 1; i >= 0; i--)
    {
      if (!_showingMessages[i].HudMessage.IsTimed)
      {
        continue;
      }

      RemoveShowingMessage(_showingMessages[i].MessageUIId);
    }
  }

  /// <summary>
  /// There are three cases. A top message replaces slot 0 only if its key differs from the current
  /// top, or it is added if no top exists. A message allowing multiples is added while its key
  /// count is below MaxMultiples. Anything else is added only if no message with that key is
  /// showing. Example: MaxMultiples 3 with 3 already shown falls through to the last case and is
  /// ignored. Sorting and the panel refresh run only when the list changed.
  /// </summary>
  public void DisplayHudMessage(LevelEditorMessageData.HudMessageData message,
      bool shouldAnimateEnter = true, bool shouldAnimateLeave = true)
  {
    bool needsUpdate = false;
    int messageCount = GetMessageCount(message.key);
    if (message.IsTopMessage)
    {
      if (HasTopMessage)
      {
        needsUpdate = _showingMessages[0].HudMessage.key.CompareTo(message.key) != 0;
        if (needsUpdate)
        {
          LevelEditorMessageViewModel.MessageViewModelData topMessage =
              new LevelEditorMessageViewModel.MessageViewModelData();
          topMessage.SetData(message, shouldAnimateEnter, shouldAnimateLeave);
          _showingMessages[0] = topMessage;
        }
      }
      else
      {
        needsUpdate = AddShowingMessageWithinLimits(message, shouldAnimateEnter,
            shouldAnimateLeave);
      }
    }
    else if (message.CanHaveMultiple && messageCount < message.MaxMultiples)
    {
      needsUpdate = AddShowingMessageWithinLimits(message, shouldAnimateEnter, shouldAnimateLeave);
    }
    else if (messageCount == 0)
    {
      needsUpdate = AddShowingMessageWithinLimits(message, shouldAnimateEnter, shouldAnimateLeave);
    }

    if (!needsUpdate)
    {
      return;
    }

    ReorderMessages();
    UpdateMessageMenu();
  }

  // Returns the number of messages in the message list with a specific key.
  private int GetMessageCount(string key)
  {
    if (!_indexesPerMessageType.ContainsKey(key))
    {
      return 0;
    }

    return _indexesPerMessageType[key].Count;
  }

  /// <summary>
  /// Appends while fewer than _maxMessages are live. At the cap it overwrites the first timed
  /// message: with 6 of 6 shown and a timed one at index 4, the new message takes index 4. Returns
  /// false, and the message is dropped, when the cap is reached and nothing is timed. The index map
  /// is not updated here; the caller rebuilds it through ReorderMessages.
  /// </summary>
  private bool AddShowingMessageWithinLimits(LevelEditorMessageData.HudMessageData message,
      bool shouldAnimateEnter, bool shouldAnimateLeave)
  {
    int indexOfTopMostTimed = GetTopmostTimedMessageIndex();
    bool greaterThanMaxMessages = GetLiveMessageCount() >= _maxMessages;
    LevelEditorMessageViewModel.MessageViewModelData currentMessage =
        new LevelEditorMessageViewModel.MessageViewModelData();
    currentMessage.SetData(message, shouldAnimateEnter, shouldAnimateLeave);

    if (!greaterThanMaxMessages)
    {
      _showingMessages.Add(currentMessage);
      return true;
    }

    if (indexOfTopMostTimed >= 0)
    {
      _showingMessages[indexOfTopMostTimed] = currentMessage;
      return true;
    }

    return false;
  }

  public void RemoveTopMessage(bool shouldAnimate)
  {
    if (!HasTopMessage)
    {
      return;
    }

    RemoveMessage(_showingMessages[0].HudMessage, shouldAnimate);
  }

  public void RemoveMessage(LevelEditorMessageData.HudMessageData data, bool shouldAnimate)
  {
    RemoveMessage(data.key, shouldAnimate);
  }

  /// <summary>
  /// Removes every showing message with this key, then rebuilds the index map and refreshes the
  /// panel. A key that is unknown or has no showing messages changes nothing.
  /// </summary>
  public void RemoveMessage(string key, bool shouldAnimate)
  {
    if (!_indexesPerMessageType.ContainsKey(key))
    {
      return;
    }

    List<int> indexes = _indexesPerMessageType[key];
    if (indexes.Count > 0)
    {
      indexes.Sort();
      for (int i = indexes.Count - 1; i >= 0; i--)
      {
        // An index past the end of the list is logged and skipped rather than thrown on.
        if (indexes[i] >= _showingMessages.Count)
        {
          GDbg.DebugLogError(string.Format(
              "Invalid index ({0})for message ({1}), last index is ({2})",
              indexes[i], key, _showingMessages.Count));
          continue;
        }
        RemoveShowingMessage(_showingMessages[indexes[i]].MessageUIId);
      }

      _indexesPerMessageType[key].Clear();
      UpdateIndexesPerMessage();
      UpdateMessageMenu();
    }
  }

  void OnRemoveMessageEvent(EditorMessageUIRemoveEvent removeEvent)
  {
    if (RemoveShowingMessage(removeEvent.MessageId))
    {
      ReorderMessages();
      UpdateMessageMenu();
    }
  }

  /// <summary>
  /// Removes the first message with the given UI id and rebuilds the key map so it matches the
  /// shifted positions. Returns false if no message had that id.
  /// </summary>
  bool RemoveShowingMessage(int messageUIId)
  {
    for (int i = 0; i < _showingMessages.Count; i++)
    {
      if (_showingMessages[i].MessageUIId == messageUIId)
      {
        _showingMessages.RemoveAt(i);
        UpdateIndexesPerMessage();
        return true;
      }
    }

    return false;
  }

  public void ClearAll()
  {
    _showingMessages.Clear();
    _indexesPerMessageType.Clear();
    UpdateMessageMenu();
  }

  /// <summary>
  /// Sorts ascending by MessageTypePriority. List.Sort is not stable, so messages of equal priority
  /// may swap places.
  /// </summary>
  private void ReorderMessages()
  {
    _showingMessages.Sort(CompareMessagePriorities);
    UpdateIndexesPerMessage();
  }

  /// <summary>
  /// Rebuilds the key-to-positions map from scratch. Keys with no showing messages stay with empty
  /// lists, which GetMessageCount reads as zero.
  /// </summary>
  private void UpdateIndexesPerMessage()
  {
    foreach (string key in _indexesPerMessageType.Keys)
    {
      _indexesPerMessageType[key].Clear();
    }

    for (int i = 0; i < _showingMessages.Count; i++)
    {
      string key = _showingMessages[i].HudMessage.key;
      if (!_indexesPerMessageType.ContainsKey(key))
      {
        _indexesPerMessageType.Add(key, new List<int>());
      }

      _indexesPerMessageType[key].Add(i);
    }
  }

  /// <summary>
  /// Two messages of the same type compare as equal without consulting priority.
  /// </summary>
  private static int CompareMessagePriorities(
      LevelEditorMessageViewModel.MessageViewModelData message1,
      LevelEditorMessageViewModel.MessageViewModelData message2)
  {
    if (message1.HudMessage.type == message2.HudMessage.type)
    {
      return 0;
    }

    return MessageTypePriority(message1.HudMessage).CompareTo(
        MessageTypePriority(message2.HudMessage));
  }

  /// <summary>
  /// Top messages rank 0, untimed ones 1 and timed ones 2, so an ascending sort lists them in that
  /// sequence.
  /// </summary>
  private static int MessageTypePriority(LevelEditorMessageData.HudMessageData data)
  {
    if (data.IsTopMessage)
    {
      return 0;
    }

    if (data.IsTimed)
    {
      return 2;
    }

    return 1;
  }
}
