namespace FG.Common.Character.MotorSystem
{
    /// <summary>
    /// Identifies motor resources.
    /// </summary>
    /// <remarks> 
    /// Used to designate which resources tasks can claim
    /// </remarks>
    public static class MotorResource
    {
        public enum ID
        {
            LowerBody,
            UpperBody,
            Movement,   
            Jostle,     
            BeingGrabbed,
            Stop,
            Tag,
            Dive,
            Space,    
            Airborne, 
            /// <summary>
            /// Count is a sentinel equal to the number of resources. Keep it last and add new IDs
            /// before it.
            /// </summary>
            Count
        }
    }
}
