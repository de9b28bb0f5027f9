/*
 * Plays the customiser tab-move sound when the sibling Toggle turns on; turning it off is silent.
 * The listener is added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
	public class CustomiserToggle : MonoBehaviour
	{
		private void Start()
		{
			GetComponent<Toggle>().onValueChanged.AddListener(ToggleValueChanged);
		}

		private void OnDestroy()
		{
			GetComponent<Toggle>().onValueChanged.RemoveListener(ToggleValueChanged);
		}

		public void ToggleValueChanged(bool isOn)
		{
			if (isOn)
			{
				AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserMoveTab, Vector3.zero);
			}
		}
	}
}
