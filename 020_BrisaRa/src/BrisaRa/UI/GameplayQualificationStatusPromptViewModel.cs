/*
 * Chooses which of four status layouts a prompt shows (qualified, eliminated, squad-qualified or
 * squad-spectating-eliminated) from whether the local player succeeded and whether the show is
 * played in squads. UpdateDisplay can be called directly and also reruns whenever a spectator-mode
 * change is broadcast; each call stores one layout and notifies bindings of all four layout flags.
 */
using static FG.Common.CommonEvents;
using UnityEngine;

namespace BrisaRa.UI
{
    public class GameplayQualificationStatusPromptViewModel : GameplayViewModel
    {
        /// <summary>
        /// Each flag compares against _currentLayout, so exactly one of the four is true at a time.
        /// </summary>
        public bool ShowEliminatedLayout
        {
            get { return _currentLayout == Layout.Eliminated; }
        }

        public bool ShowQualifiedLayout
        {
            get { return _currentLayout == Layout.Qualified; }
        }

        public bool ShowTeamSpectateQualifiedLayout
        {
            get { return _currentLayout == Layout.TeamSpectateQualified; }
        }

        public bool ShowTeamSpectateEliminatedLayout
        {
            get { return _currentLayout == Layout.TeamSpectateEliminated; }
        }

        public string TeamUpperQualifiedStringLabel { get; private set; } = string.Empty;

        private enum Layout
        {
            Eliminated,
            Qualified,
            TeamSpectateQualified,
            TeamSpectateEliminated
        };

        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        private LocalisedStrings _localisedStrings;

        /// <summary>
        /// Starts as Eliminated, so the eliminated layout is reported before any UpdateDisplay
        /// call.
        /// </summary>
        private Layout _currentLayout = Layout.Eliminated;

        public override void Initialise(ClientGameManager clientGameManager)
        {
            base.Initialise(clientGameManager);

            _eventHandles.Add(Events.Broadcaster.Instance.Register<ClientGameManagerSpectatorModeChanged>(UpdateSpectatorMode));
        }

        /// <summary>
        /// Ignores the event's contents and re-reads success, squad mode and squad score from the
        /// client game manager.
        /// </summary>
        private void UpdateSpectatorMode(ClientGameManagerSpectatorModeChanged evt)
        {
            UpdateDisplay(_clientGameManager.PlayerSucceeded,
                          _clientGameManager.IsSquadShow,
                          _clientGameManager.LocalPlayerSquadScore);
        }

        /// <summary>
        /// A squad qualification formats the upper label with the score. A squad failure shows the
        /// spectate-eliminated layout only while the local squad is not yet eliminated, otherwise
        /// plain Eliminated. The solo Qualified and Eliminated branches leave the label untouched.
        /// </summary>
        public void UpdateDisplay(bool playerSucceeded, bool isSquadShow, int score = 0)
        {
            if(playerSucceeded)
            {
                if (isSquadShow)
                {
                    TeamUpperQualifiedStringLabel = _localisedStrings.GetString("status_label_squad_qualified_upper", score);
                    _currentLayout = Layout.TeamSpectateQualified;
                }
                else
                {
                    _currentLayout = Layout.Qualified;
                }
            }
            else
            {
                if (isSquadShow && !ClientSquadManager.Instance.IsSquadEliminated(ClientSquadManager.Instance.LocalPlayerSquadId))
                {
                    TeamUpperQualifiedStringLabel = string.Empty;
                    _currentLayout = Layout.TeamSpectateEliminated;
                }
                else
                {
                    _currentLayout = Layout.Eliminated;
                }
            }
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            RaisePropertyChanged(nameof(ShowEliminatedLayout));
            RaisePropertyChanged(nameof(ShowQualifiedLayout));
            RaisePropertyChanged(nameof(ShowTeamSpectateEliminatedLayout));
            RaisePropertyChanged(nameof(ShowTeamSpectateQualifiedLayout));
            // The label notification is sent only for a non-empty label, so clearing it in the
            // spectate-eliminated branch is not pushed to bindings.
            if(!string.IsNullOrEmpty(TeamUpperQualifiedStringLabel))
            {
                RaisePropertyChanged(nameof(TeamUpperQualifiedStringLabel));
            }
        }
    }
}
