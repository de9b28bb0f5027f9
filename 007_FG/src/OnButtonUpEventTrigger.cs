/*
 * Extends Unity's EventTrigger and keeps two Rewired action ids, typed against
 * RewiredConsts.Action, for submit and select.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Events;
using Rewired;

public class OnButtonUpEventTrigger : EventTrigger
{
	[Header("Rewired Actions")]
	[ActionIdProperty(typeof(RewiredConsts.Action))]
	private int submitAction = 15;

	[ActionIdProperty(typeof(RewiredConsts.Action))]
	private int selectAction = 224;
}
