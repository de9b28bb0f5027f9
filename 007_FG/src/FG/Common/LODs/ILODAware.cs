using UnityEngine;

namespace FG.Common.LODs
{
	public interface ILODAware : ILODSetter
	{
		// Position of the LOD from which to measure The Distance when setting tier
		Vector3 LODPosition { get; }

		// Expands the measurement position to an axis-aligned bounding box of the centre position
		Vector3 LODExtents { get; }

		// Index of LOD registration in manager
		int LODSubscribeIndex { get; set; }
	}
}
