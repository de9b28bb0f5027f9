/*
 * Declares collision enter, stay and exit callbacks plus a behaviour setting. The behaviour enum
 * has one member, InheritWhenBlocked. Exit takes no isSelfCollider flag.
 */
using UnityEngine;

namespace FG.Common
{
	public enum InheritedCollisionCallbackBehaviour
	{
		InheritWhenBlocked,
	}

	public interface IInheritedCollisionCallbacks
	{
		void OnInheritedCollisionEnter(Collision collision, bool isSelfCollider);
		void OnInheritedCollisionStay(Collision collision, bool isSelfCollider);
		void OnInheritedCollisionExit(Collision collision);
		
		InheritedCollisionCallbackBehaviour InheritedCollisionCallbackBehaviour { get; }
	}
}
