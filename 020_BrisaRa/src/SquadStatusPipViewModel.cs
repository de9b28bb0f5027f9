/*
 * Shows one status pip per squad member: the first local player first, then the other squad
 * members in squad order. Each pip uses an active, qualified or eliminated sprite, with separate
 * sprites for members of the local player's party. Init must run first. It creates the id-to-image
 * map that every icon method checks, builds reusable tweens, and sets the round tooltip. After
 * that, UpdateIcon changes one player's sprite, and the Play methods restart the cached tweens.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using FG.Common;
using TMPro;
using BrisaRa;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;

public class SquadStatusPipViewModel : ViewModel
{
    [DefaultToFirstInstance(typeof(LocalisedStrings))][SerializeField] protected LocalisedStrings _localisedStrings;
    [SerializeField] private Sprite                                                    _activeIcon;
    [SerializeField] private Sprite                                                    _qualifiedIcon;
    [SerializeField] private Sprite                                                    _eliminatedIcon;

    [SerializeField] private Sprite _partyActiveIcon;
    [SerializeField] private Sprite _partyQualifiedIcon;
    [SerializeField] private Sprite _partyEliminatedIcon;
    [SerializeField] private List<Image>                                               _playerImages;
                     /// <summary>
                     /// Maps a remote player id to the Image assigned to it by the last
                     /// UpdateIcons. It stays null until Init runs, so icon calls made earlier
                     /// return without doing anything.
                     /// </summary>
                     private                  Dictionary<uint, Image>                  _spritePosByPlayerId;

    // UI PIP Feedback Data
    [Header("Tweens data")]
    [SerializeField] private RectTransform _squadRectScoreFeedback;
    [SerializeField] private Image         _squadVisualScoreFeedback;
    [SerializeField] private RectTransform _squadScoreTextRect;
    [SerializeField] private RectTransform _squadPositionTextRect;
    [SerializeField] private float         _squadBounceTime;
    [SerializeField] private Vector3       _squadToSize;
    [SerializeField] private float         _squadFadeDuration;
    [SerializeField] private Vector3 _squadScoreTextVector;
    [SerializeField] private Vector3 _squadPositionTextVector;

    [SerializeField] private TextMeshProUGUI _roundTooltipInfo;

    private Sequence _seqSquadScoreFeedback;
    private Tweener _tweenPunchPoints;
    private Tweener _tweenPunchPosition;

    public void Init(uint squadId, GameRules gamerules)
    {
        // The capacity is the image count, since each squad player placed takes one image.
        _spritePosByPlayerId = new Dictionary<uint, Image>(_playerImages.Count);

        CacheTweenData();
        SetRoundPointsInfo(gamerules.IsSurvivalRound);
        UpdateIcons(squadId, gamerules);
    }

    public void UpdateIcon(uint remotePlayerId, bool succeded)
    {
        if (_spritePosByPlayerId == null)
        {
            return;
        }
        Image image;

        // If the id is not in the squad, image stays null and the assert below reports it. Only
        // the non-party qualified or eliminated sprite is set here.
        if (_spritePosByPlayerId.TryGetValue(remotePlayerId, out image))
        {
            image.sprite = (succeded ? _qualifiedIcon : _eliminatedIcon);
        }

        GDbg.assert(image != null, $"SquadStatusPipViewModel::UpdateIcon cant find face image for playerId:{remotePlayerId}");
    }

    public bool ShouldUpdateIcon(uint remotePlayerId)
    {
        if (_spritePosByPlayerId == null)
        {
            return false;
        }

        // Lets callers skip ids that do not belong to this squad.
        return _spritePosByPlayerId.ContainsKey(remotePlayerId);
    }

    public void UpdateIcons(uint squadId, GameRules gameRules)
    {
        if (_spritePosByPlayerId == null)
        {
            return;
        }

       // The map is rebuilt from scratch and every pip is hidden, so leftover players from an
       // earlier squad lose their images.
       _spritePosByPlayerId.Clear();

        foreach (Image playerIcon in _playerImages)
        {
            playerIcon.gameObject.SetActive(false);
        }

        // 1. I am in the squad
        IReadOnlyCollection<NetworkPlayerDataCommon> squadPlayers = ClientSquadManager.Instance.GetSquadPlayers(squadId);

        int position = 0;
        foreach (NetworkPlayerDataCommon player in squadPlayers)
        {
            // Puts the first local player, if present in the squad, in slot 0 as a non-party pip.
            if (player.remotePlayerID == GlobalGameStateClient.Instance.GetFirstLocalPlayerId)
            {
                SetProperIcon(gameRules, position, player.remotePlayerID, false);
                break;
            }
        }

        // Other members start after the local player's slot. For example, a squad of 3 that
        // contains the local player fills slots 0, 1 and 2. A squad of 3 without the local player
        // also fills 0, 1 and 2.
        position = _spritePosByPlayerId.Count > 0 ? 1 : 0;

        // 2. I have party and I am in a party
        string partyId                 = PartyStateManager.Instance.CurrentGameServerPartyId;
        // With no party id, partyPlayers stays empty and every other squad member gets the
        // non-party sprites.
        bool   isPlayerInParty         = !string.IsNullOrEmpty(partyId);
        var    clientPlayerManager     = GlobalGameStateClient.Instance.ClientPlayerManager;
        var    networkPlayerDataClient = clientPlayerManager.AllPlayers;

        var partyPlayers       = new List<NetworkPlayerDataClient>();
        if (isPlayerInParty)
        {
            foreach (var person in networkPlayerDataClient)
            {
                if (person.partyId == partyId)
                {
                    partyPlayers.Add(person);
                }
            }
        }

        // 3. Others are really just others
        foreach (NetworkPlayerDataCommon player in squadPlayers)
        {
            if (player.remotePlayerID == GlobalGameStateClient.Instance.GetFirstLocalPlayerId)
            {
                continue;
            }

            // Party membership is matched by remote player id against all known client players
            // sharing the party id.
            bool isPartyMember = partyPlayers.Find(i => i.remotePlayerID == player.remotePlayerID) != null;
            // The squad must not have more players than _playerImages has entries, or indexing in
            // SetProperIcon throws.
            SetProperIcon(gameRules, position, player.remotePlayerID, isPartyMember);
            ++position;
        }
    }

    public void PlayPositionTween()
    {
        // The score-box bounce-and-fade and the position-text punch always play together.
        _seqSquadScoreFeedback.Restart();
        _tweenPunchPosition.Restart();
    }

    public void PlayPointsTween()
    {
        _tweenPunchPoints.Restart();
    }

    private void CacheTweenData()
    {
        // Resets scale and colour so the tweens start from full size and opaque white.
        _squadRectScoreFeedback.localScale = new Vector3(1,1,1);
        _squadVisualScoreFeedback.color = Color.white;

        _seqSquadScoreFeedback = DOTween.Sequence();
        // The sequence punches the score box, then fades it to transparent. Disabling auto-kill
        // keeps the tweens after they finish, so Restart can replay them.
        _seqSquadScoreFeedback.Append(_squadRectScoreFeedback.DOPunchScale(_squadToSize, _squadBounceTime)).SetAutoKill(false);
        _seqSquadScoreFeedback.Append(_squadVisualScoreFeedback.DOFade(0, _squadFadeDuration)).SetAutoKill(false);
        _seqSquadScoreFeedback.SetAutoKill(false);

        // Each text punch lasts 0.25 seconds with a vibrato of 10.
        _tweenPunchPoints = _squadScoreTextRect.DOPunchScale(_squadScoreTextVector, 0.25f, 10);
        _tweenPunchPoints.SetAutoKill(false);

        _tweenPunchPosition = _squadPositionTextRect.DOPunchScale(_squadPositionTextVector, 0.25f, 10);
        _tweenPunchPosition.SetAutoKill(false);
    }

    private void SetRoundPointsInfo(bool isSurvivalRound)
    {
        if (isSurvivalRound)
        {
            // The localisation key is chosen by round type: survival rounds get the survival text,
            // all others the race text.
            _roundTooltipInfo.text = _localisedStrings.GetString("squads_info_survival");
        }
        else
        {
            _roundTooltipInfo.text = _localisedStrings.GetString("squads_info_race");
        }
    }

    private void SetProperIcon(GameRules gameRules, int spritePosition, uint playerRemoteId, bool isPartyMember)
    {
        _playerImages[spritePosition].gameObject.SetActive(true);

        if (isPartyMember)
        {
            // Succeeded is checked before eliminated, so a player flagged as both shows the
            // qualified sprite. A player flagged as neither shows the active sprite.
            if (gameRules.IsPlayerSucceeded(playerRemoteId))
            {
                _playerImages[spritePosition].sprite = _partyQualifiedIcon;
            }
            else if (gameRules.IsPlayerEliminated(playerRemoteId))
            {
                _playerImages[spritePosition].sprite = _partyEliminatedIcon;
            }
            else
            {
                _playerImages[spritePosition].sprite = _partyActiveIcon;
            }
        }
        else
        {
            if (gameRules.IsPlayerSucceeded(playerRemoteId))
            {
                _playerImages[spritePosition].sprite = _qualifiedIcon;
            }
            else if (gameRules.IsPlayerEliminated(playerRemoteId))
            {
                _playerImages[spritePosition].sprite = _eliminatedIcon;
            }
            else
            {
                _playerImages[spritePosition].sprite = _activeIcon;
            }
        }

        // Records which image the player uses, so UpdateIcon and ShouldUpdateIcon can find it by
        // id.
        _spritePosByPlayerId[playerRemoteId] = _playerImages[spritePosition];
    }
}
