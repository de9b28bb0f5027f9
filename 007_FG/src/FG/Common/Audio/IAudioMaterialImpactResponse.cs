/*
 * Holds the last surface material hit and its float timestamp, both settable.
 */
namespace FG.Common.Audio
{
	public interface IAudioMaterialImpactResponse
	{
		AudioConsts.AudioMaterialType LastHitSurface { get; set; }
		float LastMaterialHitTimestamp { get; set; }
	}
}
