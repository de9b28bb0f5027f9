#if !UNITY_SERVER
using UnityEngine;
#endif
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
