/*
 * Abstract base for motor functions that hold a grab target, which starts empty, and declare a
 * default grab type.
 */
namespace FG.Common.Character.MotorSystem
{
    public abstract class MotorFunctionWithGrabTarget : MotorFunction
    {
        public virtual GrabTarget grabTarget { get ; protected set; } = new GrabTarget();

        protected MotorFunctionWithGrabTarget()
        {

        }
        public abstract GrabTarget.Type DefaultGrabType { get; }
    }
}
