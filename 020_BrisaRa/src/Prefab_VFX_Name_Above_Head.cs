/*
 * Shows a floating name label and team icon above the character that is this object's parent. Each
 * LateUpdate reapplies the icon setup after a team change and checks once per frame, for all
 * instances, whether names are requested. It then applies distance-based name visibility during
 * close camera shots and turns the billboard toward the main camera while anything on it is
 * visible. SetAssociatedCharacterNetID must be called before Start, and nothing past Configure
 * runs until SetCameraDirector supplies a director.
 */
using FG.Common;
using MIVAREX.Utility;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Prefab_VFX_Name_Above_Head : MonoBehaviour
{
    /// <summary>
    /// Rewired action polled on player 0; names show only while its button is held and name tags
    /// are enabled.
    /// </summary>
    private const int NameplateToggleActionId = 69;

    [SerializeField]
    private Transform Billboard = null;
    [SerializeField]
    private TextMeshProUGUI Name = null;
    [SerializeField]
    private Image IconImage = null;

    // Please note that only distances are checked for names to be hidden.
    // If there are walls between the player and the camera or some obstructions in between then the name will still be visible.
    [SerializeField]
    private float MinCameraDistance = 0.0f;
    [SerializeField]
    private float MinPlayerDistance = 0.0f;
    [SerializeField]
    private float MaxPlayerDistance = 50.0f;

    [SerializeField]
    private Color MyPlayerColor = Color.white;

    [SerializeField]
    public Vector3 _rotateOffset;
    Color _teamColour;

    string _displayName = null;
    int _teamID = -1;

    private MIVAREXNetID _netObjectID;

    private FallGuysCharacterController _fgcc = null;
    private CameraDirector _cameraDirector;

    /// <summary>
    /// These are static and shared by every instance. Whichever instance runs LateUpdate first in a
    /// frame refreshes them, so the option and the button are read once per frame.
    /// </summary>
    private static bool _showNameTags = true;
    private static bool _showNames = false;
    private static int _lastShouldShowNameCheckFrame = 0;
    /// <summary>
    /// SetTeam clears this so the next LateUpdate runs Configure again with the new team.
    /// </summary>
    private bool _configurationCompleted = false;

    /// <summary>
    /// Captured from the billboard's local position in Start, then added to the parent's world
    /// position each time the billboard is placed.
    /// </summary>
    private Vector3 initialOffset;

    private Player _rewiredPlayer;

    public void SetName(string newName)
    {
        _displayName = newName;
    }

    public void SetTeam(int teamID, Color color)
    {
        _teamID = teamID;
        _teamColour = color;
        _configurationCompleted = false;
    }
    
    public void SetMinCameraDistance(float distance)
    {
        MinCameraDistance = distance;
    }

    public void SetMinFadeDistance(float distance)
    {
        MinPlayerDistance = distance;
    }

    public void SetMaxFadeDistance(float distance)
    {
        MaxPlayerDistance = distance;
    }

    public void SetAssociatedCharacterNetID(MIVAREXNetID netID)
    {
        GDbg.assert(netID.IsValid());
        _netObjectID = netID;
    }

    public void SetCameraDirector(CameraDirector director)
    {
        _cameraDirector = director;
    }

    // Start is called before the first frame update
    void Start()
    {
        GDbg.assert(Name != null);
        GDbg.assert(IconImage != null);
        GDbg.assert(Billboard != null);
        GDbg.assert(_netObjectID.IsValid());

        _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

        initialOffset = Billboard.transform.localPosition;

        UpdateTextFromData();
        
        if (transform.parent != null)
        {
            _fgcc = transform.parent.GetComponent<FallGuysCharacterController>();
            GDbg.assert(_fgcc != null);
        }
        
        Name.alpha = 0.0f;
        // At start only the locally controlled character's icon is active; Configure can later
        // activate it for teammates.
        IconImage.gameObject.SetActive(_fgcc.IsControlledLocally);
    }

    public void UpdateTextFromData()
    {
        Name.text = _displayName;
    }

    void LateUpdate()
    {
        if (!_configurationCompleted)
        {
            Configure();
        }
        
        if (_cameraDirector == null)
        {
            return;
        }

        if (_lastShouldShowNameCheckFrame != Time.frameCount)
        {
            _showNameTags = SROptions.Current.ShowNameTags;
            _showNames = _rewiredPlayer.GetButton(NameplateToggleActionId) && _showNameTags;

            _lastShouldShowNameCheckFrame = Time.frameCount;
        }

        // The locally controlled character never shows its own name, even while the button is
        // held.
        bool showName = _showNames && !_fgcc.IsControlledLocally;

        ProcessNameVisibility(showName);
        IconImage.enabled = _showNameTags;

        // The billboard is only moved and rotated when the name is fully shown or the icon is
        // visible.
        if (Name.alpha == 1.0f || (IconImage.gameObject.activeSelf && IconImage.enabled))
        {
            MakeBillboardFaceCamera();
        }
    }

    private void Configure()
    {
        // -1 is the unset team value, so the icon is only activated for characters on the local
        // player's team.
        if (!IconImage.gameObject.activeSelf && _teamID != -1 && _teamID == BrisaRa.ClientGameManager.LocalPlayerTeamId)
        {
            IconImage.gameObject.SetActive(true);
        }

        if (IconImage.gameObject.activeSelf)
        {
            UpdateColour();
        }

        _configurationCompleted = true;
    }

    private void MakeBillboardFaceCamera()
    {
        Transform thisTransform = transform;

        Quaternion cameraRotation = _cameraDirector.MainNativeCam.transform.rotation;

        Vector3 playerPos = thisTransform.parent.position;

        Billboard.transform.position = playerPos + initialOffset;

        // The billboard looks at its owner's position shifted by _rotateOffset in camera space,
        // using the camera's up as its up, so it turns with the camera.
        Billboard.LookAt(thisTransform.position + (cameraRotation * _rotateOffset), cameraRotation * Vector3.up);
    }

    private void ProcessNameVisibility(bool shouldShowName)
    {
        bool hide;

        // Names appear only during a close shot whose focus is another character. For example,
        // with MinPlayerDistance 0 and MaxPlayerDistance 50, a character 30 units from the focus
        // is shown and one exactly 50 away is hidden. Any character closer than MinCameraDistance
        // to the close-camera target is also hidden.
        if (shouldShowName && _cameraDirector.IsUsingCloseShot && _cameraDirector.CurrentFocus != null
            && _cameraDirector.CurrentFocus.transform != transform.parent)
        {
            Vector3 cameraPosition = _cameraDirector.SelectedCloseCameraTarget.position;
            Vector3 currentFocusPosition = _cameraDirector.CurrentFocus.transform.position;
            
            float distanceToCamera = Vector3.Distance(transform.position, cameraPosition);
            float distanceToCurrentFocus = Vector3.Distance(transform.position, currentFocusPosition);

            hide = distanceToCamera < MinCameraDistance || distanceToCurrentFocus < MinPlayerDistance || distanceToCurrentFocus >= MaxPlayerDistance;
        }
        else
        {
            hide = true;
        }

        Name.alpha = hide ? 0.0f : 1.0f;
    }

    private void UpdateColour()
    {
        if(_fgcc != null )
        {
            // Color.clear means no override; any other override colour wins. Without an override,
            // a local player with no team gets MyPlayerColor and everyone else gets the team
            // colour.
            Color basedOnLocalState = _fgcc.NameColourOverride;

            if (_fgcc.IsControlledLocally)
            {
                if (basedOnLocalState != Color.clear)
                {
                    IconImage.color = basedOnLocalState;
                }
                else
                {
                    IconImage.color = _teamID == -1 ? MyPlayerColor : _teamColour;
                }
            }
            else
            {
                IconImage.color = basedOnLocalState != Color.clear ? basedOnLocalState : _teamColour;
            }
        }
    }
}
