using UnityEngine;

namespace Rewired {
    /// <summary>
    /// A template containing Element Identifiers and Action/Axis Element Maps.
    /// Only use this if you need to access controller elements in generic ways
    /// where the specific element can differ between controllers, such as
    /// when responding to controller input generically.
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate {
    
        
        /// <summary>
        /// Axes of the Rewired controller template.
        /// </summary>
        IControllerTemplateAxis leftPedal { get; }
        IControllerTemplateAxis rightPedal { get; }
        IControllerTemplateAxis slide { get; }
        
        
    }
}
