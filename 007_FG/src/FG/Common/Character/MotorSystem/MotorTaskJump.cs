/*
 * Jump task adding no fields; ToString prints its request flag.
 */
using UnityEngine;

namespace FG.Common.Character.MotorSystem
{
    public class MotorTaskJump : MotorTask
    {
        public override string ToString()
        {
            return $"jump:{isRequested}";
        }
    }
}
