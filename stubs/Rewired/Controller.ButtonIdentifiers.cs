// Stand-in for the input library's controller elements: the identifiers of the controller's buttons.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public abstract partial class Controller
    {
        public IList<ControllerElementIdentifier> ButtonElementIdentifiers =>
            _elements.Where(e => e.elementType == ControllerElementType.Button).ToList().AsReadOnly();
    }
}
