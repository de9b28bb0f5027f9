/*
 * Immutable event payload describing a reticle mode switch, carrying both the new and previous
 * modes so listeners see the whole transition.
 */
using DG.Tweening;
using BrisaRa.UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace BrisaRa
{
	public struct LevelEditorReticleModeChangedEvent : Events.IEvent
    {
		public readonly LevelEditorStateReticleBase.ReticleMode NewMode;
		public readonly LevelEditorStateReticleBase.ReticleMode PreviousMode;

		/// <summary>
		/// New mode comes first and previous second; swapping arguments inverts the reported
		/// transition.
		/// </summary>
		public LevelEditorReticleModeChangedEvent(LevelEditorStateReticleBase.ReticleMode newMode, LevelEditorStateReticleBase.ReticleMode previousMode)
		{
			NewMode = newMode;
			PreviousMode = previousMode;
		}
	}
}
