/*
 * Writes a view-model value into a property of one ParticleSystem module. At bind time it finds
 * the module property by name, reads the module value once into _moduleObject, finds the named
 * property on the module's type and checks its type against the source. Each change then sets that
 * property on the stored module object. GetParticleMemberInfo lists modules and their property
 * names for the inspector.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace Rennelor.Tools.MVVM
{
    [RequireComponent(typeof(ParticleSystem))]
    public class PropertyToParticlePropertyBinding : PropertyBinding
    {
        /// <summary>
        /// When set, null values are skipped rather than written to the module.
        /// </summary>
        [SerializeField]
        private bool _ignoreNullValues;
        [SerializeField]
        protected Destination _destination;

        private object _moduleObject;
        private PropertyInfo _propertyInfoCache;

        /// <summary>
        /// Hidden and serialized; filled in OnValidate in the editor, so the reference is saved
        /// with the component.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private ParticleSystem _particleSystem;

        [Serializable]
        public struct Destination 
        {
            public string moduleMember;
            public string member;
        }

        /// <summary>
        /// Inspector listing entry: one module name and the property names on its type.
        /// </summary>
        public struct MemberInfo 
        {
            public string moduleName;
            public IEnumerable<string> memberNames;
        }

        protected void OnValidate()
        {

            if (_particleSystem == null)
            {
                _particleSystem = this.GetComponent<ParticleSystem>();
            }
        }

        protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
        {
            // Fills _moduleObject and _propertyInfoCache as side effects, and both are checked
            // right after.
            GetParticlePropertyInfo(_destination.moduleMember, _destination.member);

            if (_moduleObject == null)
            {
                ThrowError("Couldn't find module '" + _destination.moduleMember + "' on Gameobject: " + this.gameObject.name);
            }
            else if (_propertyInfoCache == null)
            {
                ThrowError("Couldn't find property: '" + _destination.member + "' on module '" + _destination.moduleMember + "', Gameobject: " + this.gameObject.name);
            }

            // Reached only when both were found, since ThrowError always throws.
            BindingUtils.ValidateType(sourcePropertyInfo, _propertyInfoCache.PropertyType, _dataAdapterWrapper, this.gameObject);

            return HandlePropertyChanged;
        }

        private void ThrowError(string error)
        {
            throw new BindingException (error);
        }

        private void GetParticlePropertyInfo(string moduleMember, string propertyName)
        {
            var propertyInfos = GetAllPropertyInfos(_particleSystem);

            _moduleObject = null;

            foreach (var info in propertyInfos)
            {
                // Finds the first public instance property of ParticleSystem with the module name;
                // its value is read once and reused by every later change.
                if (info.Name != moduleMember)
                {
                    continue;
                }

                _moduleObject = info.GetValue(_particleSystem, null);

                var valuePropertyInfos = info.PropertyType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                foreach (var valuePropertyInfo in valuePropertyInfos)
                {
                    if (valuePropertyInfo.Name != propertyName)
                    {
                        continue;
                    }

                    _propertyInfoCache = valuePropertyInfo;

                    return;
                }
            }

            // Reached when the module or its property is missing; _moduleObject keeps the module
            // if only the property was absent, which the caller uses to choose its message.
            _propertyInfoCache = null;
        }

        private void HandlePropertyChanged(object val)
        {
            if (_ignoreNullValues && val == null)
                return;

            if (_propertyInfoCache != null && _moduleObject != null)
            {
                _propertyInfoCache.SetValue(_moduleObject, val, null);
            }
        }

        public IEnumerable<MemberInfo> GetParticleMemberInfo()
        {
            var memberInfos = new List<MemberInfo>();

            var propertyInfos = GetAllPropertyInfos(_particleSystem);

            foreach (var info in propertyInfos)
            {
                // Lists only properties declared on ParticleSystem itself and not marked obsolete,
                // which leaves out inherited Component ones.
                if (info.DeclaringType != typeof(ParticleSystem))
                {
                    continue;
                }
                if (info.GetCustomAttributes(typeof(ObsoleteAttribute), true).Length > 0)
                {
                    continue;
                }

                var memberInfo = new MemberInfo();

                memberInfo.moduleName = info.Name;
                // Names stay lazy and are enumerated when the inspector reads them.
                memberInfo.memberNames = info.PropertyType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Select(x => x.Name);

                memberInfos.Add(memberInfo);
            }

            return memberInfos;
        }
    }
}
