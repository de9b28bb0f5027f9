using UnityEngine;
#if UNITY_EDITOR
#endif

public static class RigidbodyExtensions
{
    public static void MoveToLocalRotation(this Rigidbody rigidbody, Quaternion newLocalRotation)
    {
        var parent = rigidbody.transform.parent;
        Quaternion position = parent == null ? newLocalRotation : parent.TransformRotation(newLocalRotation);
        rigidbody.MoveRotation(position);
    }
    public static void MoveToLocalPosition(this Rigidbody rigidbody, Vector3 newLocalPosition)
    {
        var parent = rigidbody.transform.parent;
        Vector3 position = parent == null ? newLocalPosition : parent.TransformPoint(newLocalPosition);
        rigidbody.MovePosition(position);
    }
    public static void AddForceMT(this Rigidbody rigidbody, Vector3 forceDir,  ForceMode forceMode = ForceMode.Force)
    {
        //The Physics documentation normally states that adding force with delta time is
        //proper, however using it with rigidbodies seems less predictable
        //see http://docs.unity3d.com/ScriptReference/Rigidbody.AddForce.html
        //so we're using velocity directly to make it more reliable

        if (CMSGlobalSettings.DisableAddForceExtension)
        {
             rigidbody.AddForce(forceDir, forceMode);
             return;
        }

        switch (forceMode)
        {
            case ForceMode.Acceleration: //doesn't care about mass
                rigidbody.AddForce(forceDir, forceMode); //always should behave consistent
                break;
            case ForceMode.Force:       //depends on deltatime, so multiply with deltatime again ... and affected by mass
                rigidbody.velocity += forceDir * (Time.fixedDeltaTime / rigidbody.mass);
                break;
            case ForceMode.Impulse:   //doesn't care about deltaTime, so just convert with mass
                rigidbody.velocity += forceDir / rigidbody.mass;
                break;
            case ForceMode.VelocityChange: //simplest, just add as velocity
                rigidbody.AddVelocityMT(forceDir);
                break;
            default:
                break;
        }
    }

    public static void AddForceClampedMT(this Rigidbody rigidbody, Vector3 forceDir, float maxVelocity, ForceMode forceMode = ForceMode.Force)
    {
        AddForceMT(rigidbody, forceDir, forceMode);
        rigidbody.velocity = Vector3.ClampMagnitude(rigidbody.velocity, maxVelocity);
    }

    public static void AddVelocityMT(this Rigidbody rigidbody, Vector3 velocity)
    {
        rigidbody.velocity += velocity;
    }

    public static void AddVelocityClampedMT(this Rigidbody rigidbody, Vector3 velocity, float maxVelocity)
    {
        rigidbody.velocity += velocity;
        rigidbody.velocity = Vector3.ClampMagnitude(rigidbody.velocity, maxVelocity);
    }
    public static void SetVelocityMT(this Rigidbody rigidbody, Vector3 velocity)
    {
        rigidbody.velocity = velocity;
    }
}
