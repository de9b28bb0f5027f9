/*
 * Shows how many level objectives are done as "n/m complete", with a collapsible info panel that
 * holds one indicator per completion criterion. Start subscribes to the manager's criteria-update
 * and level-load events, caches the panel's full size, clones the indicator template once per
 * criterion and writes the first text. Each criteria update recounts the finished objectives from
 * scratch and rewrites the text. ShowPanel and HidePanel act as one toggle, each handing off to
 * the other when the panel is already in the state it would produce. When the panel opens, it is
 * flattened to zero height if every objective is complete.
 */
using System.Collections.Generic;
using DG.Tweening;
using FG.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Albenia.Framework;
using Object = UnityEngine.Object;

public class LevelEditorUI_Checklist : MonoBehaviour
{
    [Header("TextFields")]
    [SerializeField] private TextMeshProUGUI _ObjectivesToCompleteText;

    /// <summary>
    /// Shown while the panel is open, so the toggle reads as "hide"; _showText is its counterpart
    /// and is shown while the panel is closed.
    /// </summary>
    [SerializeField] private GameObject _hideText;

    [SerializeField] private GameObject _showText;


    [Header("Panel Objects")]
    [SerializeField] private RectTransform _infoPanel;

    [Header("Variables")]
    [SerializeField] private float _collapseDuration;
    [SerializeField] private float _collapseDelay;

    /// <summary>
    /// Template cloned once per criterion into its own parent; each clone is activated, but the
    /// template itself is left as it is.
    /// </summary>
    [SerializeField] private LevelEditorGameplayTag _originalItem;

    /// <summary>
    /// Parallel to CompletionCriteria, in the same order; empty when there are no criteria, and
    /// still null if the options singleton was missing at setup.
    /// </summary>
    private LevelEditorGameplayTag[] _items;


    /// <summary>
    /// Reset to zero and recounted on every criteria update, so it cannot drift; compared with the
    /// criteria count to decide whether the panel collapses.
    /// </summary>
    private int _numberOfObjectivesComplete = 0;

    private Tweener _animateInfoCollapse;
    private Tweener _animateScaleCollapse;

    private bool _isCollapsed = false;

    /// <summary>
    /// Full-height size of the info panel, captured before any flattening so heights can be
    /// restored or scaled from it; Vector2.zero means it has not been captured yet.
    /// </summary>
    private Vector2 _infoSizeDelta;

    private void Start()
    {
        LevelEditorManager manager = LevelEditorManager.Instance;

        if (Helpers.IsNotNull(manager))
        {
            manager.OnCompletionCriteriaUpdate += OnCriteriaUpdate;
            manager.OnLevelLoadEvent += OnLoadEvent;
        }

        // Must run before anything flattens the panel, because later heights are computed as
        // _infoSizeDelta.y times a 0 or 1 visibility.
        _infoSizeDelta = _infoPanel.sizeDelta;

        _isCollapsed = false;
        _isLevelLoading = false;

        SetupIndicators();

        UpdateText();
    }

    /// <summary>
    /// Returns without touching _items when the options singleton is missing; null criteria give an
    /// empty array, so later loops run zero times. Example: 3 criteria give 3 clones whose
    /// Conditions are criteria 0, 1 and 2.
    /// </summary>
    private void SetupIndicators()
    {
        if (Helpers.IsNull(LevelEditorOptionsSingleton.Instance))
            return;

        var objectives = LevelEditorOptionsSingleton.Instance.CompletionCriteria;

        if (objectives != null)
        {
            _items = new LevelEditorGameplayTag[objectives.Length];

            for (int i = 0; i < objectives.Length; i++)
            {
                _items[i] = Instantiate(_originalItem, _originalItem.transform.parent);
                _items[i].Condition = objectives[i];
                _items[i].gameObject.SetActive(true);
            }
        }
        else
        {
            _items = new LevelEditorGameplayTag[0];
        }
    }

    private void RefreshIndicators()
    {
        List<LevelEditorOptionsSingleton.Criteria> list = new List<LevelEditorOptionsSingleton.Criteria>(LevelEditorOptionsSingleton.Instance.CompletionCriteria);

        foreach (LevelEditorGameplayTag item in _items)
        {
            if (!list.Contains(item.Condition))
                Helpers.SafeDestroy(item);
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first enable, so _items is still null then and only
    /// the size capture can run; on later enables the indicators are rebuilt from the current
    /// criteria.
    /// </summary>
    private void OnEnable()
    {
        if (_infoSizeDelta == Vector2.zero)
        {
            _infoSizeDelta = _infoPanel.sizeDelta;
        }

        if (Helpers.IsNotNull(_items))
        {
            var manager = LevelEditorManager.Instance;
            for (var i = 0; i < _items.Length; i++)
            {
                if (Helpers.IsNotNull(manager))
                {
                    // Removing each handler before adding it keeps exactly one subscription, since
                    // removing a handler that is not attached does nothing; because this sits
                    // inside the item loop, it is skipped when there are zero items.
                    manager.OnCompletionCriteriaUpdate -= OnCriteriaUpdate;
                    manager.OnLevelLoadEvent -= OnLoadEvent;
                    manager.OnCompletionCriteriaUpdate += OnCriteriaUpdate;
                    manager.OnLevelLoadEvent += OnLoadEvent;
                }

                // Every old indicator is destroyed before SetupIndicators creates a fresh set, so
                // criteria changed while disabled are picked up.
                _items[i].Destroy();
            }

            SetupIndicators();
        }
    }

    /// <summary>
    /// Unsubscribing stops the manager's events from calling into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        var manager = LevelEditorManager.Instance;
        if (Helpers.IsNotNull(manager))
        {
            manager.OnCompletionCriteriaUpdate -= OnCriteriaUpdate;
            manager.OnLevelLoadEvent -= OnLoadEvent;
        }
    }

    private void RefreshCollapsedVisuals()
    {
        // Visibility is 0 when all objectives are complete and 1 otherwise; for example, 2 of 3
        // keeps full height, 3 of 3 flattens the panel, and 0 criteria with 0 complete also counts
        // as equal and flattens it.
        float visibility = _numberOfObjectivesComplete == LevelEditorOptionsSingleton.Instance.CompletionCriteria.Length ? 0 : 1;
        _infoPanel.transform.localScale = new Vector2(_infoPanel.transform.localScale.x, visibility);

        _infoPanel.sizeDelta = new Vector2(_infoSizeDelta.x, _infoSizeDelta.y * visibility);
    }

    /// <summary>
    /// Unity's object-to-bool test skips everything if any of the three references is missing or
    /// destroyed; an already active panel is handed to HidePanel instead.
    /// </summary>
    public void ShowPanel()
    {
        if (_infoPanel.gameObject && _hideText && _showText)
        {
            if (_infoPanel.gameObject.activeSelf)
            {
                HidePanel();
            }
            else
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears);
                _infoPanel.gameObject.SetActive(true);

                _hideText.SetActive(true);
                _showText.SetActive(false);

                RefreshCollapsedVisuals();
            }
        }
    }

    /// <summary>
    /// Mirrors ShowPanel; the two cannot bounce back and forth, because each one only hands off in
    /// the state the other handles directly.
    /// </summary>
    public void HidePanel()
    {
        if (_infoPanel.gameObject && _hideText && _showText)
        {
            if (!_infoPanel.gameObject.activeSelf)
            {
                ShowPanel();
            }
            else
            {
                AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericBack);
                _infoPanel.gameObject.SetActive(false);

                _hideText.SetActive(false);
                _showText.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Asks the manager for each criterion's status; for example, true, false, true gives 2 and the
    /// text "2/3 complete". The panel's collapsed scale is not refreshed here, only when ShowPanel
    /// opens it.
    /// </summary>
    private void OnCriteriaUpdate()
    {
        _numberOfObjectivesComplete = 0;

        foreach (var criteria in LevelEditorOptionsSingleton.Instance.CompletionCriteria)
        {
            _numberOfObjectivesComplete += (LevelEditorManager.Instance.GetObjectiveCompletionCriteriaStatus(criteria) ? 1 : 0);
        }

        bool completed = _numberOfObjectivesComplete == LevelEditorOptionsSingleton.Instance.CompletionCriteria.Length;


        UpdateText();
    }

    private void OnLoadEvent(bool isStart)
    {
        // Stores whatever flag the manager's load event passes.
        _isLevelLoading = isStart;
    }

    private void ShowChecklist()
    {
        _infoPanel.transform.localScale = Vector3.one;
        _infoPanel.sizeDelta = _infoSizeDelta;
        _isCollapsed = false;
    }

    private void HideChecklist()
    {
        _infoPanel.transform.localScale = new Vector3(1, 0, 1);
        _infoPanel.sizeDelta = new Vector2(_infoSizeDelta.x, 0);
        _isCollapsed = true;
    }

    private void AnimateInfoCollapse(bool isComplete)
    {
        if ((isComplete && !_isCollapsed) || (!isComplete && _isCollapsed))
        {
            if (Helpers.IsNotNull(_animateScaleCollapse))
            {
                _animateInfoCollapse.Kill();
            }
            if (Helpers.IsNotNull(_animateScaleCollapse))
            {
                _animateScaleCollapse.Kill();
            }

            _isCollapsed = isComplete;

            if ((isComplete && _infoPanel.transform.localScale.y == 0) || (!isComplete && _infoPanel.transform.localScale.y == 1))
                return;

            var resizeEasing = isComplete ? Ease.InBack : Ease.OutBack;

            float visibility = isComplete ? 0 : 1;
            float duration = _collapseDuration;
            float delay = isComplete ? _collapseDelay : 0;
            float bounceDelay = isComplete ? 0.2f : 0;

            _animateInfoCollapse = DOTween.To(() => _infoPanel.sizeDelta, val => _infoPanel.sizeDelta = val, new Vector2(_infoSizeDelta.x, _infoSizeDelta.y * visibility), duration).SetEase(resizeEasing).SetDelay(delay + bounceDelay);
            _animateScaleCollapse = _infoPanel.transform.DOScaleY(visibility, duration).SetEase(resizeEasing).SetDelay(delay);
        }
    }

    private bool _isLevelLoading = false;

    /// <summary>
    /// With missing options or null criteria, the text keeps its previous value.
    /// </summary>
    private void UpdateText()
    {
        if (Helpers.IsNotNull(LevelEditorOptionsSingleton.Instance) && LevelEditorOptionsSingleton.Instance.CompletionCriteria != null)
            _ObjectivesToCompleteText.text = $"{_numberOfObjectivesComplete.ToString()}/{LevelEditorOptionsSingleton.Instance.CompletionCriteria.Length.ToString()} complete";
    }
}
