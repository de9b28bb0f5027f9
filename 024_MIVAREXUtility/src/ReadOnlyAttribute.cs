using UnityEngine;

// Attributes for the unity editor inspector
//
//  |- ReadOnly ->  Make the variable not editable
//  |- BeginReadOnlyGroup > Start a group in which no variables are editable
//  |- EndReadOnlyGroup  -> End a group in which no variables are editable

namespace MIVAREX.Utility
{
    // Use the 'read-only' modifier on a public or serialized field
    // to make it unable to edit within the Unity engine inspector.
    public class ReadOnlyAttribute : PropertyAttribute {}

    // Use 'BeginReadOnlyGroup' on the first element in a serialized class
    // to convert all following variables to read-only in the inspector
    // until the end of the class body.
    public class BeginReadOnlyGroupAttribute : PropertyAttribute {}

    // Use 'EndReadOnlyGroup' on the first element in a serialized class
    // to end the read-only group.
    public class EndReadOnlyGroupAttribute : PropertyAttribute {}
} // namespace MIVAREX.Utility
