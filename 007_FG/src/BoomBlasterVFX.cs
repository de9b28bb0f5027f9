/*
 * Plays a boom blaster's visuals. A blast runs a bounce tween and a pooled one-shot particle
 * effect at _origin, and the tell runs a shake tween. Effects use the last LOD level passed to
 * HandleLodChanged.
 */
using System.Diagnostics;
using FG.Common;
using FG.Common.LODs;
using Debug = UnityEngine.Debug;
using MIVAREX.Utility;
using UnityEngine;

public class BoomBlasterVFX : MonoBehaviour, ILodChangedEventHandler
{
	[SerializeField]
	private Transform _origin;

	[SerializeField]
	private BouncingDrumDotween _drumBounceBlastTween;

	[SerializeField]
	private BouncingDrumDotween _drumBounceTellShakeTween;

	[SerializeField]
	private ParticleSystemPool[] _vfxPools;
	private ParticleSystemPool _vfxPoolInstance;

	private LodLevel _lodLevel = LodLevel.High;

	/// <summary>
	/// Must run before EmitBlast. idx selects one of the serialized pools, which is then fetched
	/// from the shared ObjectPoolManager.
	/// </summary>
	public void InitVFXPoolInstance(int idx)
	{
		_vfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool(_vfxPools[idx]);
	}

	public void EmitBlast()
	{
		_drumBounceBlastTween.ActivateDotween();

		_vfxPoolInstance.PlayOneShotAndReturn(_origin.position, _origin.rotation, _lodLevel);
	}

	public void PlayTellAnim()
	{
		_drumBounceTellShakeTween.ActivateDotween();
	}

	public bool CanPermanentlyDisable(bool hasClient)
	{
		return !hasClient;
	}

	public void HandleLodChanged(LodLevel lodLevel)
	{
		_lodLevel = lodLevel;
	}
}
