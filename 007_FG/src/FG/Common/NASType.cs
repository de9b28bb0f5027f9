/*
 * Flag enum with one bit per member, from bit 0 to bit 16, so values combine. For example,
 * Rigidbody | Animator is 1 + 128 = 129.
 */
using System;

namespace FG.Common
{
	[Flags]
	public enum NASType
	{
		None = 0,

		Rigidbody = 1 << 0,
		HingeJoint = 1 << 1,
		MovingPlatform = 1 << 2,
		CannonBall = 1 << 3,
		ScrollingSceneRandomiser = 1 << 4,
		Keatoniser = 1 << 5,
		GrabToQualify = 1 << 6,
		Animator = 1 << 7,
		Animation = 1 << 8,
		Rope = 1 << 9,
		ScoreValue = 1 << 10,
		GravityModifier = 1 << 11,
		GridPathRandomiser = 1 << 12,
		DoorDashRandomiser = 1 << 13,
		LevelManager = 1 << 14,
		Hoop = 1 << 15,
		InfiniteSegmentSpawner = 1 << 16,
	}
}
