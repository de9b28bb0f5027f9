/*
 * Keeps AnySelectedShows true while at least one show in the current selection map is marked true.
 * It recomputes from the map carried by default-selection and selection-changed events, and on
 * party join or leave it re-reads the shows manager's map one frame later. OnEnable also reads
 * that map once, so the value is set before any event arrives.
 */
using Events;
using FG.Common;
using System.Collections;
using System.Collections.Generic;


namespace BrisaRa
{
    public class AnySelectedShowsViewModel : Rennelor.Tools.MVVM.ViewModel
	{
		private bool m_anySelectedShows;

		public bool AnySelectedShows
		{
			get
			{
				return m_anySelectedShows;
			}
			set
			{
				m_anySelectedShows = value;
				// The change notification is raised on every set, even when the value is
				// unchanged.
				RaisePropertyChanged("AnySelectedShows", m_anySelectedShows, false);
			}
		}

		private void OnEnable()
		{
			Broadcaster.Instance.Register<DefaultShowSelected>(OnDefaultShowSelected);
			Broadcaster.Instance.Register<ShowSelectedChanged>(OnShowSelectedChanged);
			PartyStateManager.Instance.OnPlayerJoinedOrLeft += OnPlayerJoinedOrLeft;
			UpdateNoSelectedShowsState(MIVAREX.Utility.Singleton<ShowsManager>.Instance.SelectedShowDef);
		}

		private void OnDisable()
		{
			Broadcaster.Instance.Deregister<ShowSelectedChanged>(OnShowSelectedChanged);
			Broadcaster.Instance.Deregister<DefaultShowSelected>(OnDefaultShowSelected);
			PartyStateManager.Instance.OnPlayerJoinedOrLeft -= OnPlayerJoinedOrLeft;
		}

		private void OnDefaultShowSelected(DefaultShowSelected e)
		{
			UpdateNoSelectedShowsState(e.ShowDefs);
		}

		private void OnShowSelectedChanged(ShowSelectedChanged e)
		{
			UpdateNoSelectedShowsState(e.ShowDefs);
		}

		private void OnPlayerJoinedOrLeft(IPartyMember partyMember, PartyService.RemoteMemberLoginState state)
		{
			// StartCoroutine cannot run on an inactive object, so joins and leaves while hidden
			// are skipped, and OnEnable recomputes on return.
			if (base.gameObject.activeInHierarchy)
			{
				StartCoroutine(UpdateStateRoutine());
			}
		}

		private IEnumerator UpdateStateRoutine()
		{
			yield return null;
			UpdateNoSelectedShowsState(MIVAREX.Utility.Singleton<ShowsManager>.Instance.SelectedShowDef);
		}

		/// <summary>
		/// Returns at the first true entry. An empty map, or one holding only false values, yields
		/// false.
		/// </summary>
		private void UpdateNoSelectedShowsState(Dictionary<ShowData, bool> dict)
		{
			foreach (KeyValuePair<ShowData, bool> item in dict)
			{
				if (item.Value)
				{
					AnySelectedShows = true;
					return;
				}
			}
			AnySelectedShows = false;
		}
	}
}
