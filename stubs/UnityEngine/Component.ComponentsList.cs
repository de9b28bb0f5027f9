// Stand-in for the engine's component lookup: the list-filling form by type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component
    {
        public void GetComponents(Type type, List<Component> results)
        {
            results.Clear();
            results.AddRange(GetComponents(type));
        }
    }
}
