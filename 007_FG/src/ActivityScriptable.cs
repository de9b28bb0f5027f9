/*
 * Lazily loaded asset that holds the list of activities and lets callers look one up by its
 * activity ID or by its CMS ID.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "Scriptable Objects/PS5 Activities")]
public class ActivityScriptable : ScriptableObject
{
  [System.NonSerialized]
  private static ActivityScriptable _instance;
  /// <summary>
  /// Loads the asset from Resources on first access and caches it in a static field. If the asset
  /// is not found, the getter returns null and retries on the next access.
  /// </summary>
  public static ActivityScriptable Instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = Resources.Load<ActivityScriptable>("ActivitesDefinition");
      }
      return _instance;
    }
  }

  /// <summary>
  /// List.Find returns the first activity whose ID matches, or null when none does.
  /// </summary>
  public Activity GetActivity(string activityID)
  {
    return Activities.Find(activity => activity.ActivityID == activityID);
  }

  /// <summary>
  /// Looks up the first activity whose CMSID equals the given show ID and returns its ActivityID,
  /// or null when no activity matches.
  /// </summary>
  public string FindActivityID(string showID)
  {
    var activity = Activities.Find(activity => activity.CMSID == showID);

    if (activity != null)
      return activity.ActivityID;

    return null;
  }

  [SerializeField]
  [UnityEngine.Tooltip("Activities with a single show associated")]
  public List<Activity> Activities = new List<Activity>();

}
