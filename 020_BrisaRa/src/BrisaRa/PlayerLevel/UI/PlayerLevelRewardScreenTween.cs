/*
 * Animates the reward screen shown on a player level-up and exposes when the unlock has finished.
 * DOLevelUpTween builds one DOTween sequence: it punches the level display, runs a highlight
 * across the arrows while shaking the reward, and switches the caption from Next to RankUp. It
 * then unlocks the reward and sets IsUnlockTweenComplete. RestoreState puts the lock, arrow
 * colors, caption and flag back to their starting values so the sequence can play again.
 */
using DG.Tweening;
using FG.Common.CMS;
using Rennelor.Tools.MVVM;
using Scripts.UI.RewardScreen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BrisaRa.PlayerLevel.UI
{
  public class PlayerLevelRewardScreenTween : ViewModel
  {
    [SerializeField] private GameObject _playerLevelGO;

    [Header("Arrows")]
    [SerializeField] private Graphic[] _arrowsGO;
    [SerializeField] private Color _idleArrowColor;
    [SerializeField] private Color _highlightedArrowColor;

    [Header("Reward")]
    [SerializeField] private GameObject _rewardGO;
    [SerializeField] private RewardLockTween _rewardLockVM;

    [Header("References")]
    [SerializeField] private GameObject _nextText;
    [SerializeField] private GameObject _rankUpText;

    [Header("Unity Events")]
    public UnityEvent onBeginShake;
    public UnityEvent onPunchReward;

    public enum TextType
    {
      None,
      Next,
      RankUp
    }

    /// <summary>
    /// Raises the change notification only when the value really changes, so bound listeners get
    /// one notification per transition.
    /// </summary>
    public bool IsUnlockTweenComplete {
      get => _isUnlockTweenComplete;
      set {
        if (_isUnlockTweenComplete == value) return;
        _isUnlockTweenComplete = value;
        RaisePropertyChanged(nameof(IsUnlockTweenComplete));
      }
    }

    private TextType _currentText = TextType.Next;
    private Tween _currentTween;
    private bool _isUnlockTweenComplete = false;

    /// <summary>
    /// Applies the starting caption, Next, so only one of the two text objects is active.
    /// </summary>
    private void Awake()
    {
      SetText(_currentText);
    }

    /// <summary>
    /// Kills any sequence still running from an earlier call before building a new one, and returns
    /// the sequence to the caller. The arrow sweep and the reward shake both last 1 second and run
    /// side by side.
    /// </summary>
    public Tween DOLevelUpTween()
    {
      _currentTween?.Kill();
      Sequence sequence = DOTween.Sequence();

      AudioManager.PlayOneShot(AudioManager.EventMasterData.CrownRankAchieved, Vector3.zero);
      sequence.Append(_playerLevelGO.transform.DOPunchScale(Vector3.one * 0.15f, 0.25f, 10, 1));
      sequence.AppendInterval(0.25f);
      sequence.AppendCallback(onBeginShake.Invoke);
      sequence.Append(DOArrowsTween(1));
      sequence.Join(_rewardGO.transform.DOShakePosition(1, 5, 100, 90, false, false));
      sequence.AppendCallback(onPunchReward.Invoke);
      sequence.AppendCallback(() => {
        SetText(TextType.RankUp);
        AudioManager.PlayOneShot(AudioManager.EventMasterData.CrownRankUnlock, Vector3.zero);
      });
      sequence.Append(_rewardGO.transform.DOPunchScale(Vector3.one * 0.25f, 0.25f, 10, 1));
      sequence.Join(_rewardLockVM.DOUnlockTween(0.25f));
      sequence.AppendCallback(() => {
        IsUnlockTweenComplete = true;
        AudioManager.PlayRewardScreenCurrency();
      });

      _currentTween = sequence;
      return sequence;
    }

    public void RestoreState()
    {
      _rewardLockVM.SetLocked(true);
      foreach (var arrow in _arrowsGO) {
        arrow.color = _idleArrowColor;
      }
      SetText(TextType.Next);
      IsUnlockTweenComplete = false;
    }

    /// <summary>
    /// Splits totalDuration evenly across the arrows, which play one after another, each preceded
    /// by its sound. Example: three arrows and 1 second give about 0.33 s each.
    /// </summary>
    private Tween DOArrowsTween(float totalDuration)
    {
      int arrowsCount = _arrowsGO.Length;
      float singleArrowTime = totalDuration / arrowsCount;

      Sequence sequence = DOTween.Sequence();
      int arrowIndex = 0;
      foreach (var arrow in _arrowsGO) {
        arrowIndex++;
        // Per-iteration copy: arrowIndex is declared outside the loop, so without it every
        // callback would read the final count.
        int currentArrowIndex = arrowIndex;
        sequence.AppendCallback(() => {
          string eventGuid = "";
          // Arrows 1 and 2 have their own sounds; the third arrow and any after it share the third
          // sound.
          switch (currentArrowIndex) {
            case 1:
              eventGuid = AudioManager.EventMasterData.CrownRankArrow1;
              break;
            case 2:
              eventGuid = AudioManager.EventMasterData.CrownRankArrow2;
              break;
            case 3:
            default:
              eventGuid = AudioManager.EventMasterData.CrownRankArrow3;
              break;
          }

          if (!string.IsNullOrEmpty(eventGuid)) {
            AudioManager.PlayOneShot(eventGuid, Vector3.zero);
          }
        });
        sequence.Append(DOArrowTween(arrow, singleArrowTime));
      }
      return sequence;
    }

    private void SetText(TextType textType)
    {
      _nextText.SetActive(textType == TextType.Next);
      _rankUpText.SetActive(textType == TextType.RankUp);
      _currentText = textType;
    }

    private Tween DOArrowTween(Graphic arrow, float duration)
    {
      Sequence sequence = DOTween.Sequence();
      sequence.Append(arrow.DOColor( _highlightedArrowColor, duration * 0.3f));   // Highlight arrow
      // The punch starts from a callback rather than being appended, so it runs alongside the hold
      // and the fade and does not lengthen the sequence.
      sequence.AppendCallback(() => {
        arrow.transform.DOPunchScale(Vector3.one * 0.4f, duration, 10);       // Add some fast punching
      });
      sequence.AppendInterval(duration * 0.4f);                                       // Keep it visible for maintaining the animation pace
      sequence.Append(arrow.DOColor( _idleArrowColor, duration * 0.3f));          // Go back making it less obvious
      return sequence;
    }
  }
}
