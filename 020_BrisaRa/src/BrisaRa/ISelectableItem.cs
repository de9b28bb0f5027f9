/*
 * Contract for a UI item that can be selected, enabled, acted on and grouped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
	public interface ISelectableItem
	{
		bool IsSelected { get; }

		bool IsEnabled { get; }

		void Select(bool value);

		void TriggerPrimaryAction();
		void TriggerSecondaryAction();

		void SetToggleGroup(ToggleGroup group);
	}
}
