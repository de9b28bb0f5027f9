/*
 * Holds the ChallengesDto for a post-game challenge panel and exposes its challenges as a sorted
 * key/value list for binding. SetData accepts only a ChallengesDto, then raises change
 * notifications for every property so bound views read it again. The two helpers return child
 * progress and entry view models, including inactive ones.
 */
using FallGuys.Player.Protocol.Client.Challenges;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.Challenges
{
    public class ChallengesPostGameViewModel : Rennelor.Tools.MVVM.ViewModel
    {
        ChallengesDto _challengesDto;

        /// <summary>
        /// Returns an empty list rather than null when there is no DTO or challenge list, so
        /// bindings can always iterate.
        /// </summary>
        public List<KeyValuePair<int, ChallengeDto>> CompletedChallenges
        {
            get
            {
                if (_challengesDto != null && _challengesDto.Challenges != null)
                {
                    return _challengesDto.ToSortedChallengesKeyPair();
                }
                else
                {
                    return new List<KeyValuePair<int, ChallengeDto>>();
                }
            }
        }

        public override void SetData(object data)
        {
            if (data is ChallengesDto dto)
            {
                _challengesDto = dto;
                RaiseAllPropertiesChanged();
            }
        }

        public ChallengesDto GetChallengesDto()
        {
            return _challengesDto;
        }

        public ProgressViewModel[] GetProgressViewModels()
        {
            return transform.GetComponentsInChildren<ProgressViewModel>(true);
        }

        public ChallengesPostGameEntryViewModel[] GetPostGameEntryViewModels()
        {
            return transform.GetComponentsInChildren<ChallengesPostGameEntryViewModel>(true);
        }
    }
}
