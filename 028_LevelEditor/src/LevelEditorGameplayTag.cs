using FG.Common;
using UnityEngine;

/// <summary>
/// One row of the objectives checklist: the criterion it stands for and a tick shown while the
/// level meets it.
/// </summary>
public class LevelEditorGameplayTag : MonoBehaviour
{
    [SerializeField]
    private GameObject _completedTick;

    public LevelEditorOptionsSingleton.Criteria Condition { get; set; }

    private void OnEnable()
    {
        LevelEditorManager manager = LevelEditorManager.Instance;
        if (manager != null)
        {
            manager.OnCompletionCriteriaUpdate += Refresh;
        }
        Refresh();
    }

    private void OnDisable()
    {
        LevelEditorManager manager = LevelEditorManager.Instance;
        if (manager != null)
        {
            manager.OnCompletionCriteriaUpdate -= Refresh;
        }
    }

    private void Refresh()
    {
        LevelEditorManager manager = LevelEditorManager.Instance;
        if (_completedTick != null && manager != null)
        {
            _completedTick.SetActive(manager.GetObjectiveCompletionCriteriaStatus(Condition));
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
