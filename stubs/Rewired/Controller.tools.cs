// Stand-in for the input library's controller elements: every element with its id and identifier, and a button read by id.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public abstract partial class Controller
    {
        public IList<Element> Elements => _elements.Select(e => GetElementById(e.id)).ToList().AsReadOnly();

        public bool GetButtonById(int elementId) => GetValue(elementId) != 0f;

        public abstract partial class Element
        {
            public int id => _id;
            public ControllerElementIdentifier elementIdentifier => _controller._elements.FirstOrDefault(e => e.id == _id);
        }
    }
}
