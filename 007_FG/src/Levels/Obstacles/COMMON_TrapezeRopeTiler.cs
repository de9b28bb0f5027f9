/*
 * Once in Awake, copies the parent trapeze's RopeHeightScale into the _AlbedoV2 shader float of
 * each rope mesh through one reused MaterialPropertyBlock, so materials are not duplicated.
 * Nothing happens when there is no trapeze or no mesh list.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
	public class COMMON_TrapezeRopeTiler : MonoBehaviour
	{
		private const string AlbedoProperty = "_AlbedoV2";
		[SerializeField]
		private MeshRenderer[] _ropeMeshes;

		private COMMON_Trapeze _trapeze;
		private MaterialPropertyBlock _materialPropertyBlock;

		private void Awake()
		{
			_trapeze = GetComponentInParent<COMMON_Trapeze>();
			_materialPropertyBlock = new MaterialPropertyBlock();
			UpdateShader();
		}
		private void UpdateShader()
		{
			if (_ropeMeshes != null && _trapeze != null)
			{
				foreach (var ropeMesh in _ropeMeshes)
                {
					_materialPropertyBlock.SetFloat(AlbedoProperty, _trapeze.RopeHeightScale);
					ropeMesh.SetPropertyBlock(_materialPropertyBlock);
                }
			}
		}
	}
}
