/*
 * Polls the online-friend count every frame and forwards each change to the party display.
 * OnEnable pushes the current count at once, and a login event re-fetches the friends source,
 * which may still be null when the component is enabled.
 */
using BrisaRa;
using TMPro;
using UnityEngine;
using Events;

public class EOSOnlineFriendPipDisplay : MonoBehaviour
{
    [SerializeField] MainMenuPartyDisplay _partyDisplay;
    EOSOnlineFriends _onlineFriends;
    bool _updateFriendCount = false;

    int _onlineFriendsCount;
    int _previousOnlineFriendCount;

	void Start()
	{
        Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnLoginSuccessful);
	}

	private void OnEnable()
	{
        // May be null here; OnLoginSuccessful fetches it again, and Update does nothing until it
        // is set.
        _onlineFriends = EOSManagerFG.Instance.OnlineFriends;
        if(_partyDisplay != null && _onlineFriends != null)
        {
            _onlineFriendsCount = _onlineFriends.OnlineFriendCount;
            _partyDisplay.OnOnlineFriendsCountUpdated(_onlineFriendsCount);
        }
    }

    private void OnDestroy()
    {
        // Pairs with the Register in Start, so a destroyed component stops receiving login events.
        Broadcaster.Instance.Deregister<LoginSuccessfulEvent>(OnLoginSuccessful);
    }

    void OnLoginSuccessful(LoginSuccessfulEvent evt)
    {
        _onlineFriends = EOSManagerFG.Instance.OnlineFriends;
    }

    // Update is called once per frame
    void Update()
    {
        if (_onlineFriends == null) return;

        _onlineFriendsCount = _onlineFriends.OnlineFriendCount;

        // The previous count starts at 0, so a count of 3 already sent by OnEnable is sent again
        // on the first Update.
        if (_previousOnlineFriendCount != _onlineFriendsCount)
        {
            OnOnlineFriendsCountUpdated();
            _previousOnlineFriendCount = _onlineFriendsCount;
        }
    }

    public void OnOnlineFriendsCountUpdated()
    {
        if(_partyDisplay != null)
        {
           _partyDisplay.OnOnlineFriendsCountUpdated(_onlineFriendsCount);
        }
    }
}
