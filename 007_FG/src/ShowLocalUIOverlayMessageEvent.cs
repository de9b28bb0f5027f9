/*
 * Event describing an overlay message for the local UI, built either from explicit values or from
 * a generic server message.
 */
using FG.Common.Messages;
using UnityEngine;

public struct ShowLocalUIOverlayMessageEvent : Events.IEvent
{
    public string Title;
    public Color? TitleFillColour;
    public string Body;
    public float DisplayDuration;
    public bool ShouldLocalise;
    public UIOverlayMessageFormat Format;

    public ShowLocalUIOverlayMessageEvent(string title, Color? titleFillColour, string body, float displayDuration, bool shouldLocalise, UIOverlayMessageFormat format)
    {
        this.Title = title;
        this.TitleFillColour = titleFillColour;
        this.Body = body;
        this.DisplayDuration = displayDuration;
        this.ShouldLocalise = shouldLocalise;
        this.Format = format;
    }

    /// <summary>
    /// A title-only message in already-readable text (not a localisation key). Nothing on the
    /// overlay shakes, so a shake request shows the message plainly.
    /// </summary>
    public ShowLocalUIOverlayMessageEvent(string title, float duration = 3f, bool shake = false, UIOverlayMessageFormat format = UIOverlayMessageFormat.Popup)
        : this(title, null, string.Empty, duration, false, format)
    {
    }

    /// <summary>
    /// Decodes the server message slots: StrParam1 and StrParam2 hold title and body, FloatParam1
    /// the duration, IntParam1 equal to 1 turns on localisation, and IntParam2 is cast to the
    /// format. No title colour is carried, so it is null.
    /// </summary>
    public ShowLocalUIOverlayMessageEvent(GameMessageServerEventGeneric message)
    {
        Title = message.Data.StrParam1;
        TitleFillColour = null;
        Body = message.Data.StrParam2;
        DisplayDuration = message.Data.FloatParam1;
        ShouldLocalise = message.Data.IntParam1 == 1;
        Format = (UIOverlayMessageFormat) message.Data.IntParam2;
    }
}
