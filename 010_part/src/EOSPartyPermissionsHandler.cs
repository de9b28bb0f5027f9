/*
 * Answers requests asking whether voice chat is allowed for the local user, invoking each
 * request's callback with a single true-or-false result. An override event can force the answer.
 * Otherwise a result is cached for 30 seconds and refreshed by a coroutine that queries a
 * content-controls web endpoint with the user's auth token and reads the voiceChat rule from the
 * JSON reply. Requests arriving while a query is running are collected and answered together when
 * it finishes.
 */
using System;
using System.Collections;
using Epic.OnlineServices;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices.Platform;
using Events;
using PlayEveryWare.EpicOnlineServices;
using UnityEngine;
using UnityEngine.Networking;
using static SROptions;

public class EOSPartyPermissionsHandler : MonoBehaviour
{
    private const int SecondsBetweenQueries = 30;
    private const string ContentControlsURI = "https://content-controls-prod.ol.epicgames.net/content-controls/{0}/rules/namespaces/{1}";
    private const int LoadingDelaySeconds = 15;

    private string _sandboxID = null;
    /// <summary>
    /// Starts at DateTime.MinValue, so on the first check the elapsed time always exceeds 30
    /// seconds and a query is started.
    /// </summary>
    private DateTime _lastQueriedTime;
    private bool _gettingPermissions = false;
    private bool _cachedResultIsVoiceChatEnabled; 

    /// <summary>
    /// Multicast delegate holding pending callbacks; SendResult invokes them all and then clears
    /// it.
    /// </summary>
    private Action<bool> _onCheckedEOSPermission = null;
    private bool _isOverrideVoiceChatPermissionEnabled;
    private bool _overrideResultIsVoiceChatEnabled;

    private void Awake()
    {
        Broadcaster.Instance.Register<CheckEOSVoicePermissionsEvent>(CheckVoicePermissions);
        Broadcaster.Instance.Register<ToggleVoiceEOSPermissionsEvent>(OverridePermissionsRequired);
    }

    private void OverridePermissionsRequired(ToggleVoiceEOSPermissionsEvent result)
    {
        _isOverrideVoiceChatPermissionEnabled = result.IsOverride;
        _overrideResultIsVoiceChatEnabled = result.HasPermission;
    }

    private void CheckVoicePermissions(CheckEOSVoicePermissionsEvent permissionsCheckEventData)
    {
        // The callback is added before any early return, so a request made while a query is in
        // flight is answered by that query's SendResult.
        _onCheckedEOSPermission += permissionsCheckEventData.OnPermissionsChecked;

        if (_isOverrideVoiceChatPermissionEnabled)
        {
            _cachedResultIsVoiceChatEnabled = _overrideResultIsVoiceChatEnabled;
            SendResult();
        }
        else
        {
            if (_gettingPermissions)
                return;
            
            // For example, a check 10 seconds after the last query returns the cached value, while
            // one 31 seconds after starts a new query.
            if ((DateTime.Now - _lastQueriedTime).TotalSeconds < SecondsBetweenQueries)
            {
                SendResult();
            }
            else
            {
                _gettingPermissions = true;
                StartCoroutine(GetVoicePermissions(permissionsCheckEventData.OnPermissionsChecked));
            }
        }
    }

    IEnumerator GetVoicePermissions(Action<bool> onCompleteCallback)
    {
        if(_isOverrideVoiceChatPermissionEnabled)
        {
            _cachedResultIsVoiceChatEnabled = _overrideResultIsVoiceChatEnabled;
            SendResult();
            yield break;
        }
        Token? authToken = EOSManager.Instance.GetUserAuthTokenForAccountId(EOSManager.Instance.GetLocalUserId());

        string uri = BuildPermissionsURI();
        using (UnityWebRequest request = UnityWebRequest.Get(uri))
        {
            request.SetRequestHeader("Authorization", "bearer " + authToken?.AccessToken);
            yield return request.SendWebRequest();

            // The timestamp is updated even when the request failed, so a failure also opens a
            // 30-second window in which the previous cached value is returned.
            _lastQueriedTime = DateTime.Now;
            string jsonString = GetJSONString(request);
            if (jsonString != "")
            {
                var permissionsData = JsonUtility.FromJson<EOSPermissions>(jsonString);
                // Only "everybody" or "friends_and_teammates" enables voice chat; any other rule
                // string gives false.
                _cachedResultIsVoiceChatEnabled = false;
                string voiceResult = permissionsData.data.result.voiceChat;
                if (voiceResult == EOSPermissions.Everybody || voiceResult == EOSPermissions.FriendsAndTeammates)
                {
                    _cachedResultIsVoiceChatEnabled = true;
                }

                Debug.Log($"[EOSPartyPermissionsHandler] User voice chat permissions: {voiceResult}");
            }

            // The busy flag stays set during this wait, so further requests keep queuing on the
            // delegate.
            if (Current.AddVoicePermissionsDelay)
            {
                yield return new WaitForSecondsRealtime(LoadingDelaySeconds);
            }
            _gettingPermissions = false;

            SendResult();
        }
    }

    private void SendResult()
    {
        _onCheckedEOSPermission?.Invoke(_cachedResultIsVoiceChatEnabled);
        // Clearing after invoking means each collected callback fires exactly once.
        _onCheckedEOSPermission = null;
    }

    private string BuildPermissionsURI()
    {
        EOSManager.Instance.GetLocalUserId().ToString(out Utf8String epicID);
        // The sandbox id is looked up once and reused for later queries.
        if (_sandboxID == null)
        {
            _sandboxID = EOSManager.Instance.GetSandboxId();
        }

        string uri = string.Format(ContentControlsURI, epicID, _sandboxID);
        return uri;
    }

    string GetJSONString(UnityWebRequest request)
    {
        // Both error kinds return an empty string, which the caller treats as no answer and leaves
        // the cached value unchanged.
        if (request.isNetworkError)
        {
            Debug.LogError("EOSPermissions: isNetworkError ");
            return "";
        }
        if (request.isHttpError)
        {
            Debug.LogError("EOSPermissions: isHTTPError ");
            return "";
        }

        return request.downloadHandler.text;
    }

    [Serializable]
    class EOSPermissions
    {
        [Serializable]
        public class EOSPermissionsData
        {
            [Serializable]
            public class EOSPermissionsResult
            {
                public string voiceChat;
            }

            public EOSPermissionsResult result;
            public EOSPermissionsResult userSetting;
        }

        public const string Everybody = "everybody";
        public const string FriendsAndTeammates = "friends_and_teammates";

        public EOSPermissionsData data;
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister<CheckEOSVoicePermissionsEvent>(CheckVoicePermissions);
        // Dropping pending callbacks means requests still waiting are never answered once the
        // handler is destroyed.
        _onCheckedEOSPermission = null;
        Broadcaster.Instance.Deregister<ToggleVoiceEOSPermissionsEvent>(OverridePermissionsRequired);
    }
}
