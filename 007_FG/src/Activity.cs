/*
 * Serializable description of one activity, as a container of string IDs, flags and a show/event
 * kind, plus a helper that turns an outcome value into its lower-case label.
 */
using UnityEngine;


[System.Serializable]
public class Activity
{
  public enum Outcome
  {
    Completed,
    Failed,
    Abandoned
  }

  /// <summary>
  /// Maps each defined outcome to its lower-case name. Any other value, such as an int cast to
  /// Outcome, falls past the switch, logs an error and returns null.
  /// </summary>
  public static string OutcomeString(Outcome outcome)
  {
    switch (outcome)
    {
      case Outcome.Completed:
        return "completed";
      case Outcome.Failed:
        return "failed";
      case Outcome.Abandoned:
        return "abandoned";
    }

    Debug.LogError($"[PS5ActivitiesManager] Invalid activity outcome {outcome}");
    return null;
  }

  [UnityEngine.Tooltip("Should match the value on Devnet UDS Manager")]
  public string ActivityID = string.Empty;
  [UnityEngine.Tooltip("Should match the value on CMS, either the Show ID or the Event ID")]
  public string CMSID = string.Empty;
  [UnityEngine.Tooltip("Do we need to check if the show is active on CMS")]
  public bool IsLimitedTime = false;
  [UnityEngine.Tooltip("Should the activity only show up in dev builds")]
  public bool IsDebug = false;

  public enum Type { Show, Event }
  public Type ActivityType = Type.Show;
}
