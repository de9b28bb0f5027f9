/*
 * Feeds each goop mesh's tilt into its shader scroll speed. Awake writes zero speed with the
 * bubbles value in z. TiltObject reads each mesh's right.y and forward.y, maps them from [-1, 1]
 * to ±_maxGoopSpeed, and writes them through a MaterialPropertyBlock.
 */
using FG.Common.LevelEditor.Serialization;
using Levels.Obstacles;
using UnityEngine;
using MIVAREX.Utility;
using System.Collections.Generic;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

#pragma warning disable CS1591
public class LevelEditorGoopTrench : LevelEditorObjectInteraction
{
	[SerializeField, Tooltip("In one direction only")]
	private float _maxGoopSpeed = 0.25f;
	[SerializeField]
	private float _bubblesValue = 0.5f;

	[SerializeField] private List<GoopMeshData> _goopData;
	/// <summary>
	/// One block is shared by all meshes. GetPropertyBlock refills it for each mesh before it is
	/// written back, so values from one mesh do not carry over to the next.
	/// </summary>
	private MaterialPropertyBlock               _pb;
	private void Awake()
	{
		_pb = new MaterialPropertyBlock();

		foreach (var goopData in _goopData)
		{
			if (goopData.Mesh.IsNotNull())
			{
				goopData.Mesh.GetPropertyBlock(_pb);
				_pb.SetVector(LevelEditorDrawableData.GoopSpeed, new Vector4(0, 0, _bubblesValue, 1));
				goopData.Mesh.SetPropertyBlock(_pb);
			}
		}
	}

	public override void TiltObject(bool reset = false)
	{
		foreach (var goopData in _goopData)
		{
			if (goopData.Mesh.IsNotNull())
			{
				goopData.Mesh.GetPropertyBlock(_pb);
				// The Invert flags flip the sign. For example, with right.y 0.5, no inversion and
				// max 0.25, shaderX is -0.5, which maps to -0.125.
				var shaderX = goopData.InvertFirstDir ? goopData.Mesh.transform.right.y : -goopData.Mesh.transform.right.y;
				var shaderY = goopData.InvertSecondDir ? goopData.Mesh.transform.forward.y : -goopData.Mesh.transform.forward.y;

				// FlipDirecitons swaps which tilt axis drives the shader's x and y.
				if (goopData.FlipDirecitons)
				{
					var temp = shaderX;
					shaderX = shaderY.Remap(-1, 1, -_maxGoopSpeed, _maxGoopSpeed);
					shaderY = temp.Remap(-1, 1, -_maxGoopSpeed, _maxGoopSpeed);
				}
				else
				{
					shaderX = shaderX.Remap(-1, 1, -_maxGoopSpeed, _maxGoopSpeed);
					shaderY = shaderY.Remap(-1, 1, -_maxGoopSpeed, _maxGoopSpeed);
				}

				_pb.SetVector(LevelEditorDrawableData.GoopSpeed, new Vector4(shaderX, shaderY, _bubblesValue, 1));
				goopData.Mesh.SetPropertyBlock(_pb);
			}
		}
	}
}
