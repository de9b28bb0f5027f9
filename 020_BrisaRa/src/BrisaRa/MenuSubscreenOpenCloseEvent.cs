/*
 * Event that carries whether a menu subscreen opens or closes, whether the nav bar shows, and a
 * sort order.
 */
using Events;
using UnityEngine;

namespace BrisaRa
{
	public struct MenuSubscreenOpenCloseEvent : IEvent
	{
		public bool Open;
		public bool ShowNavBar;
        public int CustomSortOrder;

		/// <summary>
		/// Callers can pass only the open flag, which gives a shown nav bar and sort order 1.
		/// </summary>
		public MenuSubscreenOpenCloseEvent(bool open, bool showNavBar = true, int customSortOrder = 1)
		{
			Open = open;
			ShowNavBar = showNavBar;
            CustomSortOrder = customSortOrder;
		}
	}
}
