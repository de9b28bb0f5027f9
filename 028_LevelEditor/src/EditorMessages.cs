/*
 * Three immutable event payloads for the editor message flow, each holding a message index or id,
 * plus a close flag or the message's object, all set once in the constructor.
 */
using Events;
using UnityEngine;

public class EditorMessageCloseEvent : IEvent
{
	public readonly int MessageIndex;

	public EditorMessageCloseEvent(int messageIndex)
	{
		this.MessageIndex = messageIndex;
	}
}

public class EditorMessageUICloseEvent : IEvent
{
	public readonly int MessageId;
	public readonly bool LeaveInstantly;

	public EditorMessageUICloseEvent(int messageId, bool leaveInstantly)
	{
		this.MessageId = messageId;
		this.LeaveInstantly = leaveInstantly;
	}
}

public class EditorMessageUIRemoveEvent : IEvent
{
	public readonly int MessageId;
	/// <summary>
	/// OnMessageRemoved in the message collection binding reads the ViewModel from this object and
	/// queues it for reuse.
	/// </summary>
	public readonly GameObject MessageObject;

	public EditorMessageUIRemoveEvent(int messageId, GameObject messageObject)
	{
		this.MessageId = messageId;
		this.MessageObject = messageObject;
	}
}
