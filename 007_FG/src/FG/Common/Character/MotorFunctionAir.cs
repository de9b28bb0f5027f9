/*
 * Defines the air motor function by supplying its three states through OriginalStates for the
 * MotorFunction base to use: inactive, in the air and landing stagger.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionAir : MotorFunction
    {
        protected override MotorFunctionState[] OriginalStates { get { return _originalStates; } }
        
        private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
        {
            new MotorFunctionAirStateInactive(),
            new MotorFunctionAirStateInAir(),
            new MotorFunctionAirStateLandStagger(),
        };
    }
}
