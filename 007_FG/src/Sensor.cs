/*
 * Base for steering sensors: Init stores the transform that subclasses measure from, and each
 * UpdateSensor publishes CalculateTargetDirection as targetDirection, which defaults to zero.
 */
using UnityEngine;

public abstract class Sensor
{
    public Vector3 targetDirection { get; protected set; }
    protected Transform transform;
    
    public virtual void Init(Transform transform)
    {
        this.transform = transform;
    }

    public virtual void UpdateSensor()
    {
        targetDirection = CalculateTargetDirection();
    }
    
    public virtual Vector3 CalculateTargetDirection()
    {
        return Vector3.zero;
    }

    public virtual void DrawGizmos() { }
}
