/*
 * Turns a party member's name key into display text for a callback, and passes the placeholder
 * "..." whenever no name can be had. A call for the key seen last returns without calling back. A
 * live name is pushed through the one subscription held here, which Cancel and Dispose release.
 */
using UnityEngine;
using UnityEngine.Events;
using FG.Common;
using System;
using UniRx;

public class PartyMemberNameRetriever
{
    private IDisposable _nameSubscription;
    private string _lastKey;

    public void TryRetrieve(IPartyMember member, UnityAction<string> retrieveCallback)
    {
        if (!member.CanRetrieveName)
        {
            // Clearing the key means the next member that can be named is looked up again, even if
            // its key matches the last one.
            _lastKey = "";
            retrieveCallback.Invoke("...");
            return;
        }
        // No callback here, so whatever the earlier call for this key reported stays shown.
        if (member.NameKey == _lastKey)
        {
            return;
        }
        _lastKey = member.NameKey;
        if (PlatformServices.Current == null || PlatformServices.Current.PlayerDetailsService == null)
        {
            retrieveCallback.Invoke("...");
            return;
        }
        if (PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(member.NameKey, out var details, true))
        {
            // Only one subscription is ever held, so the one for the previous member is dropped
            // before a new one may be made.
            _nameSubscription?.Dispose();
            if (details.ShouldSubscribeToName())
            {
                retrieveCallback.Invoke("...");
                _nameSubscription = ObservableExtensions.Subscribe(details.Name, delegate(string name)
                {
                    retrieveCallback.Invoke(name);
                });
            }
            else
            {
                retrieveCallback.Invoke(details.Name.Value);
            }
        }
        else
        {
            retrieveCallback.Invoke("...");
        }
    }

    public void Cancel()
    {
        _nameSubscription?.Dispose();
    }

    public void Dispose()
    {
        Cancel();
    }
}
