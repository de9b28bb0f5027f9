#if !UNITY_SERVER
using UnityEngine;
#endif
using FallGuys.Netcode;
using UnityEngine.Networking;

namespace FG.Common
{	
	public enum JointTargetObjectType : byte
	{
		Undefined = 0,
		Static,
		Dynamic,
		Modifier,
		SpeedBoost
	}
}
