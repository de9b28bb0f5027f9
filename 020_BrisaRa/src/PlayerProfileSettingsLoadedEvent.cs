/*
 * A serializable RGB colour whose ToColor always sets alpha to 1 and whose constructor drops
 * alpha, plus an event that hands a loaded player profile to its listeners.
 */
using BrisaRa;
using UnityEngine;

[System.Serializable]
struct PlayerProfileColour {
    public float Red;
    public float Green;
    public float Blue;
    public Color ToColor(){ return new Color(Red,Green,Blue,1); }

    public PlayerProfileColour(Color col){
        Red = col.r;
        Blue = col.b;
        Green = col.g;
    }
}
public class PlayerProfileSettingsLoadedEvent : Events.IEvent
{
    public BrisaRa.PlayerProfile PlayerProfile;

    public PlayerProfileSettingsLoadedEvent(BrisaRa.PlayerProfile playerProfile)
    {
        PlayerProfile = playerProfile;
    }
}
