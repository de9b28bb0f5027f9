/*
 * Byte-sized flags using bits 0 to 6; for example, InstantReposition | IncludeScale is 1 + 32 =
 * 33.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{	
	[Flags]
	public enum TransformFlags : byte
	{
		None = 0,
		InstantReposition = 1 << 0,
		IsSleeping = 1 << 1,
		JustZRotation = 1 << 2,
		JustYRotation = 1 << 3,
		JustXRotation = 1 << 4,
		IncludeScale = 1 << 5,
		Fake = 1 << 6,
	}
}
