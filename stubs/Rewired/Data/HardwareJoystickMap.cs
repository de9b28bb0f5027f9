// Stand-in for the input library's hardware joystick definition: a joystick kind's guid and its elements.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.Data.Mapping
{
    public class HardwareJoystickMap : ScriptableObject
    {
        private readonly List<ControllerElementIdentifier> _elements = new List<ControllerElementIdentifier>();

        public Guid Guid { get; internal set; }
        public IEnumerable<ControllerElementIdentifier> ElementIdentifiers => _elements;
        public int elementIdentifierCount => _elements.Count;

        internal void AddElement(int id, string name) => _elements.Add(new ControllerElementIdentifier(id, name));
    }
}
