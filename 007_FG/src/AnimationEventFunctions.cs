using Events;
using System;
using UnityEngine;

/// <summary>
/// Turns animation event strings into broadcast OnAnimationEventRaised events.
/// </summary>
public class AnimationEventFunctions : MonoBehaviour
{
    /*
     * To use:
     * - Add an AnimationEventFunctions to Rig above the Mesh
     * - For Generic Rigs, you will need to use HumanBodyBones with GetBoneTransform, or Transform search, instead
     * - Add an Animation Event with this function to your Animator Animation Timeline
     * - Create your a component with function(s) that receive the event and any required params
     * - Attach your component to the GameObject that needs the functionality
     * */

    public void OnAnimationEventRaised(string value)
    {
        //split string by semicolon in order to allow multiple blendable params being passed
        string[] parameters = value.Split(new char[] { ';' });

        //first parameter is actual event name
        string eventName = parameters[0];

        //if there are params, whittle down and package them into sent OnAnimationEventRaised event, otherwise send just the event
        if (parameters.Length > 1)
        {
            // Parameters after the name are copied out, so parameters[0] is excluded.
            Broadcaster.Instance.Broadcast<OnAnimationEventRaised>(new OnAnimationEventRaised(eventName, parameters.SubArray(1, parameters.Length - 1)));
        }
        else
        {
            // Listeners must handle null Parameters when the string has no semicolon.
            Broadcaster.Instance.Broadcast<OnAnimationEventRaised>(new OnAnimationEventRaised(eventName, null));
        }
    }

    public void DisableGameObject()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// Context carries the event name; Parameters is null when none were given.
/// </summary>
public class OnAnimationEventRaised : IEvent
{
    public string Context;
    public string[] Parameters;
    public OnAnimationEventRaised(string context, string[] parameters)
    {
        Context = context;
        Parameters = parameters;
    }
}
