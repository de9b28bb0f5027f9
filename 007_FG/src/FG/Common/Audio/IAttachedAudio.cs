/*
 * Declares the Transform override and Rigidbody that an attached-audio object exposes.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Audio
{
	public interface IAttachedAudio
	{
		Transform TransformOverride { get; }
		Rigidbody ObjectRigidbody { get; }
	}
}
