/*
 * Wraps the CMS goal table set by Init and answers two questions for each goal id: its numeric
 * target, and its description text with parameters filled in.
 */
using FG.Common.CMS;
using System;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(fileName = "GoalsData", menuName = "Fall Guys/GoalsData")]
    public class GoalsSO : ScriptableObject
    {
        public GoalsData Goals { get; private set; }

        public void Init(GoalsData goalsData)
        {
            Goals = goalsData;
        }

        /// <summary>
        /// A missing goal, or a call made before Init, logs an error and returns int.MaxValue.
        /// </summary>
        public int GetGoalValue(string goalId)
        {
            if (Goals != null && Goals.TryGetValue(goalId, out Goal goal))
            {
                return goal.Target.Value;
            }

            Debug.LogError("Error not expected - Goal not found in CMS (GoalId: " + goalId + ")");
            return int.MaxValue;
        }

        /// <summary>
        /// Returns an empty string when the goal is missing. Each parameter is resolved, tinted
        /// with the reward's colour when a reward is given, and inserted into the description's
        /// placeholders. For example, "Win {0} rounds" with numeric parameter 3 gives "Win 3
        /// rounds".
        /// </summary>
        public string GetLocalisedDescription(string goalId, RewardItem rewardItemData = null)
        {
            string description = string.Empty;

            if (Goals != null && Goals.TryGetValue(goalId, out Goal goal))
            {
                if (goal.Parameters != null)
                {
                    CMSColour colour = null;
                    if (rewardItemData != null)
                    {
                        colour = rewardItemData.CMSColour;
                    }

                    string[] descriptionParameters = new string[goal.Parameters.Length];
                    for (int i = 0; i < goal.Parameters.Length; i++)
                    {
                        string parameterValue = GetDescriptionParameterValue(goal.Parameters[i]);
                        descriptionParameters[i] = (colour == null) ? parameterValue : colour.TintRichText(parameterValue);
                    }

                    // A format mismatch, such as a placeholder index beyond the parameter count,
                    // falls back to the raw text and logs the error.
                    try
                    {
                        description = string.Format(goal.Description.Text, descriptionParameters);
                    }
                    catch (Exception ex)
                    {
                        description = goal.Description.Text;
                        Debug.LogError("Error formatting goal description (GoalId: " + goal.Id + "). Error message:" + ex.Message);
                    }
                }
                else
                {
                    description = goal.Description.Text;
                }
            }

            return description;
        }

        /// <summary>
        /// A localised parameter gives its text and a numeric one gives its number as a string; any
        /// other type logs an error and yields an empty string.
        /// </summary>
        private string GetDescriptionParameterValue(DescriptionParameter description)
        {
            switch (description.DescriptionParameterType)
            {
                case DescriptionParameter.ParameterType.Localised:
                    return description.LocalisedString.Text;
                case DescriptionParameter.ParameterType.Numeric:
                    return description.NumericValue.ToString();
            }

            Debug.LogError($"Description parameter type not supported: {description.DescriptionParameterType}");
            return string.Empty;
        }
    }
}
