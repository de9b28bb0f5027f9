using UnityEngine;

/*
 * Example of how to change a physic material and other settings after instantiating the level, while
 * being in a prefab, which obviously should not be touched.
 * 
 * If the door should break when touched, the PhysicsMaterial is replaced with a bouncy one, if not, 
 * it's replaced with a rigid one, so it does not matter what physic material the prefab has.
 * 
 * Breakability is determined by whether the rigidbody is kinematic.
 * 
 */
public class FakeDoorFixerUpper : MonoBehaviour
{
	public PhysicMaterial MaterialWhenBreakable;
	public PhysicMaterial MaterialWhenFake;
	
	/// <summary>
	/// Setting coll.tag changes the tag of the whole GameObject. If the Rigidbody or the Collider
	/// is missing, nothing is changed.
	/// </summary>
	void Start()
	{
		// if it will break when touched, it is not kinematic, else it is kinematic
		var rb = GetComponent<Rigidbody>();
		var coll = GetComponent<Collider>();
		if (rb == null)
		{
			Debug.LogError("No RigidBody on FakeDoor",this);
			return;
		}
		if (coll == null)
		{
			Debug.LogError("No Collider on FakeDoor",this);
			return;
		}

		
		
		// Kinematic means a fake door that does not break, so it gets the rigid material and a
		// normal tag.
		if (rb.isKinematic)
		{
			coll.material = MaterialWhenFake;
			coll.tag = "Untagged";
		}
		else
		{
			coll.material = MaterialWhenBreakable;
			coll.tag = "IgnoreOnCollision";
		}
	}
}
