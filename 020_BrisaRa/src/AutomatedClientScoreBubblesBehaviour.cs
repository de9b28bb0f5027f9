/*
 * Makes a bot collect score bubbles by teleporting. After an optional countdown set by
 * -actionCountdown and a random delay, each MatchBehaviour call spends 120 seconds moving the
 * player back and forth between its starting position and a random active bubble in the first zone
 * that still has one. A bubble counts as active while its TriggerVolume child is active in the
 * hierarchy, and both zone and bubble selection rely on that test. Teleports are requested through
 * AutomatedClient with the player's net object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FG.Common;

using Levels;
using Levels.ScoreZone;

using MIVAREX.Utility;


using UnityEngine;

public class AutomatedClientScoreBubblesBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    private const string _teleportCountdownSetting = "-actionCountdown";
    /// <summary>
    /// Null when the flag is absent or unparsable; _actionCountdown then stays 0 and no countdown
    /// runs.
    /// </summary>
    private float? _actionCountdownSetting;
    private float _actionCountdown;
    
    public void Init(AutomatedClient client)
    {
        _client = client;
        _actionCountdownSetting = LoadCountdownSetting();
        if (_actionCountdownSetting.HasValue)
        {
            _actionCountdown = (float)_actionCountdownSetting;
        }
        Debug.Log("Countdown setting set to " + _actionCountdown.ToString());
    }

    /// <summary>
    /// Scans every argument; each "-actionCountdown" followed by a parseable float replaces the
    /// previous value, so "-actionCountdown 3 -actionCountdown 5" gives 5. A flag given as the last
    /// argument is ignored.
    /// </summary>
    private float? LoadCountdownSetting()
    {
        float? actionCountdownSetting = null;
        var args = Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == _teleportCountdownSetting && i + 1 < args.Length)
            {
                var repeatarg = args[i + 1];
                float result = -1;
                if (float.TryParse(repeatarg, out result))
                {
                    actionCountdownSetting = result;
                }
            }
        }
        return actionCountdownSetting;
    }

    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }

    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    public IEnumerator MatchBehaviour()
    {
        if (_actionCountdownSetting.HasValue)
        {
            // The countdown drains by frame time and is never refilled, because Reset is empty, so
            // only the first match call waits.
            while (_actionCountdown > 0.0f)
            {
                _actionCountdown -= Time.deltaTime;
                yield return null;
            }
        }

        // Random.value lies between 0 and 1, giving a delay of up to one second.
        yield return new WaitForSeconds(UnityEngine.Random.value);

        Transform fallGuy = _client.StresstestCharacterController.CachedTransform;

        // Captured once per call and used as the return point of every cycle.
        Vector3 startPos = fallGuy.position;

        BubbleZone zone = FindActiveBubbleZone();
        List<SpawnableCollectable> bubbles = zone != null ? new List<SpawnableCollectable>(zone.GetComponentsInChildren<SpawnableCollectable>()) : new List<SpawnableCollectable>();

        // Each cycle that finds a bubble takes about one second (two 0.5-second waits), so the 120
        // seconds give roughly 120 round trips. With no active bubble, the loop just waits a frame
        // and searches again.
        float timeout = Time.time + 120.0f;
        while (Time.time < timeout)
        {
            // Searches again when there is no zone or the zone has no active bubble left, and
            // rebuilds the bubble list from the new zone's children.
            if (zone == null || !IsBubbleZoneActive(zone))
            {
                zone = FindActiveBubbleZone();
                bubbles = zone != null ? new List<SpawnableCollectable>(zone.GetComponentsInChildren<SpawnableCollectable>()) : new List<SpawnableCollectable>();
            }

            SpawnableCollectable bubble = FindActiveBubble(bubbles);
            if (bubble == null)
            {
                yield return null;
                continue;
            }

            AutomatedClient.RequestTeleportPlayer(_client.FallGuysCharacterController.NetObject, startPos);
            yield return new WaitForSeconds(0.5f);

            AutomatedClient.RequestTeleportPlayer(_client.FallGuysCharacterController.NetObject, bubble.transform.position);
            yield return new WaitForSeconds(0.5f);
        }
    }

    private BubbleZone FindActiveBubbleZone()
    {
        var allBubbleZones = UnityEngine.Object.FindObjectsOfType<BubbleZone>();

        foreach (BubbleZone zone in allBubbleZones)
        {
            if (IsBubbleZoneActive(zone))
                return zone;
        }

        return null;
    }

    private bool IsBubbleZoneActive(BubbleZone zone)
    {
        var allBubbles = zone.GetComponentsInChildren<SpawnableCollectable>();

        foreach (var bubble in allBubbles)
        {
            GameObject emptyBubble = bubble.transform.Find("TriggerVolume").gameObject;
            if (emptyBubble == null)
            {
                continue;
            }

            if (emptyBubble.activeInHierarchy)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Picks at random without replacement from a copy, so the caller's list is unchanged. With n
    /// bubbles it makes at most n checks, and an empty list returns null.
    /// </summary>
    private SpawnableCollectable FindActiveBubble(List<SpawnableCollectable> bubbles)
    {
        List<SpawnableCollectable> possibleBubbles = new List<SpawnableCollectable>(bubbles);
        while (possibleBubbles.Count > 0)
        {
            int randomInt = UnityEngine.Random.Range(0, possibleBubbles.Count);
            GameObject emptyBubble = possibleBubbles[randomInt].transform.Find("TriggerVolume").gameObject;
            if (emptyBubble.activeInHierarchy)
            {
                return possibleBubbles[randomInt];
            }
            possibleBubbles.Remove(possibleBubbles[randomInt]);
        }

        return null;
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {
    }
}
