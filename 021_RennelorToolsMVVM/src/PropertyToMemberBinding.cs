/*
 * Adds an inspector-set destination, made of an object and a member name, to PropertyBinding, and
 * requires subclasses to report candidate member names grouped by type through GetMemberInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Rennelor.Tools.MVVM 
{
    public abstract class PropertyToMemberBinding : PropertyBinding
    {
        [SerializeField]
        protected Destination _destination;

        [Serializable]
        public struct Destination 
        {
            public UnityEngine.Object instance;
            public string member;
        }

        public struct MemberInfo 
        {
            public Type type;
            public IEnumerable<string> memberNames;
        }

        public abstract IEnumerable<MemberInfo> GetMemberInfo();
    }
}
