// Stand-in for the input library's controller maps: every element map the map holds.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public partial class ControllerMap
    {
        public IList<ActionElementMap> GetElementMaps() => _maps.ToList();
    }
}
