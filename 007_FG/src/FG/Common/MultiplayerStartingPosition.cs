/*
 * Marks a spawn point in the scene with a priority ranking, an optional team and an assigned flag
 * that Awake sets to false. In the editor it draws a translucent sphere and a wire sphere in the
 * team's color, or orange when no team is set, along with rank and team labels and rays along the
 * up and forward axes.
 */
using UnityEngine;
using MIVAREX.Utility;

namespace FG.Common
{
    public class MultiplayerStartingPosition : MonoBehaviour {

        public bool IsAssigned { get; set; }

        [Tooltip("Lower numbers rank higher in priority")]
        public int Ranking = 1;

        /// <summary>
        /// At -1 the gizmos use orange and leave out the team label.
        /// </summary>
        [Tooltip("Which team can be assigned to this spawn point")]
        public int TeamId = -1;
        
        public override string ToString()
        {
            return string.Format("Name = {0}  Ranking = {1}  Position = {2}  Team = {3}",
                gameObject.name, Ranking, gameObject.transform.position, TeamId);
        }

        private void Awake()
        {
            IsAssigned = false;
        }

        void OnDrawGizmos()
        {
            Gizmos.color = TeamId == -1 ? new Color(1.0f, 0.75f, 0.25f, 0.2f) : Colour.TeamGizmoColors(TeamId, 0.2f);
            Gizmos.DrawSphere(transform.position, 1.0f);

            Gizmos.color = TeamId == -1 ? new Color(1.0f, 0.75f, 0.25f, 1.0f) : Colour.TeamGizmoColors(TeamId, 1.0f);
            Gizmos.DrawWireSphere(transform.position, 1.0f);

            var ranking_text_col = new Color(0.5f, 0.1f, 0.1f);
            GizmosUtils.DrawText(GUI.skin, string.Format("Rank {0}", Ranking), transform.position, ranking_text_col, 12, 20f);

            Gizmos.color = Color.green;
            Gizmos.DrawRay(transform.position, transform.up);

            Gizmos.color = Color.blue;
            Gizmos.DrawRay(transform.position, transform.forward);

            if (TeamId != -1)
            {
                var team_text_col = new Color(0.0f, 0.4f, 0.0f);
                GizmosUtils.DrawText(GUI.skin, string.Format("Team {0}", TeamId), transform.position, team_text_col, 12, 5f);
            }
        }
    }
}
