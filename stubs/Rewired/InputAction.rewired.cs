// Stand-in for the input library's action: the map category it belongs to, whether players may rebind it, and the
// names of its axis poles (empty unless the setup names them).
using System.Collections.Generic;

namespace Rewired
{
    public partial class InputAction
    {
        public int categoryId { get; internal set; }
        public bool userAssignable { get; internal set; } = true;
        public string positiveDescriptiveName { get; internal set; } = string.Empty;
        public string negativeDescriptiveName { get; internal set; } = string.Empty;
    }

    public static partial class ReInput
    {
        public sealed partial class MappingHelper
        {
            /// <summary>The actions of one map category, in the order they were made.</summary>
            public IList<InputAction> ActionsInCategory(int categoryId) => _actions.FindAll(a => a.categoryId == categoryId);
        }
    }
}
