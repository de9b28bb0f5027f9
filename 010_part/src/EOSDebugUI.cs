/*
 * Holds the Inspector-assigned widgets of a debug panel, grouped into sections by Header
 * attributes, and hides the panel as soon as it wakes; the class itself attaches no listeners to
 * its buttons, dropdowns or input field.
 */
using BrisaRa;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PlayerId = System.String;

public class EOSDebugUI : MonoBehaviour
{
    [SerializeField]
    private Button _closeButton;
    [SerializeField]
    private EOSDebugUIInputHandler _inputHandler;
    
    [SerializeField, DefaultToFirstInstance(typeof(PlayerProfile))]
    private PlayerProfile _playerProfile;  
    
    [Header("Party Details Section")]
    [SerializeField] 
    private TextMeshProUGUI _partyID;
    
    [SerializeField] 
    private TextMeshProUGUI _partyMessage;

    [Header("Send Invite Section")]
    [SerializeField]
    private TMP_Dropdown _friendListDropdown;
    
    [SerializeField]
    private Button _inviteButton;
    
    [Header("Receive Invite Section")]
    [SerializeField]
    private TMP_Dropdown _inviteListDropdown;
    
    [SerializeField]
    private Button _acceptButton;
    
    [SerializeField]
    private Button _rejectButton;

    [Header("Lobby Search Section")]
    [SerializeField]
    private TMP_InputField _searchInputField;
    [SerializeField]
    private Button _searchButton;

    [SerializeField]
    private Button _copyLobbyAsInviteButton;

    [Header("Party Control Section")]
    [SerializeField]
    private bool _addFakePlayersKeyboardShortcuts;
    
    [SerializeField]
    private Button _leavePartyButton;
    
    [Header("Voice Chat Section")]
    [SerializeField]
    private TMP_Dropdown _outputDevicesDropdown;
    
    [SerializeField]
    private Button _outputDeviceButton;

    private void Awake()
    {
        // Awake runs only on an active object, so a panel left enabled in the scene is switched
        // off on load, and the whole GameObject, children included, stays hidden until something
        // activates it again.
        gameObject.SetActive(false);
    }
}
