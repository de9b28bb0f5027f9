// Stand-in for the input library's mapping: the actions of the input setup, in the order they were made.
using System.Collections.Generic;

namespace Rewired
{
    public static partial class ReInput
    {
        public sealed partial class MappingHelper
        {
            public IEnumerable<InputAction> Actions => _actions.AsReadOnly();
        }
    }
}
