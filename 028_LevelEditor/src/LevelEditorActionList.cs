/*
 * Keeps a stack of editor actions: PushAction appends an action, and PopAction removes and returns
 * the most recent one.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelEditorActionList
{
	public class Action
	{
		
		private string _objectName;
	}

	public class ActionCreate : Action
	{
	}

	public class ActionDelete : Action
	{
	}

	public class ActionChangeColour : Action
	{
		Color _oldColour;
		Color _newColor;
	}

	public class ActionChangeSize : Action
	{
		int _oldSize;
		int _newSize;
	}

	public class ActionChangeTransform : Action
	{
		Matrix4x4 _oldTransform;
		Matrix4x4 _newTransform;
	}

	public void PushAction(Action action)
	{
		_actions.Add(action);
	}
	
	public Action PopAction()
	{
		// Throws ArgumentOutOfRangeException when the list is empty, so pop only after a push.
		var action = _actions[_actions.Count - 1];
		_actions.RemoveAt(_actions.Count - 1);

		return action;
	}

	private List<Action> _actions = new List<Action>();
}
