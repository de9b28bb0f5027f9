/*
 * Copies each new view-model value into a named public property on the destination object. The
 * property is resolved by name and type-checked when the handler is generated, cached, and then
 * written on every change; on destroy, the property is reset to null. GetMemberInfo lists public
 * property names for each type in the destination's hierarchy.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace Rennelor.Tools.MVVM
{
    public class PropertyToPropertyBinding : PropertyToMemberBinding
    {
        [SerializeField]
        private bool _ignoreNullValues;

        /// <summary>
        /// Protected so subclasses can read the bound destination property; set by
        /// GeneratePropertyChangedHandler.
        /// </summary>
        protected PropertyInfo _propertyInfoCache;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_propertyInfoCache != null && _destination.instance != null)
            {
                // Clears the destination so it holds no bound value once this binding goes; for a
                // value-type property, reflection writes its default instead.
                _propertyInfoCache.SetValue(_destination.instance, null, null);
                _propertyInfoCache = null;
            }
        }

        protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
        {
            // Find destination property and set up the listeners
            if (_destination.instance == null)
            {
                throw new BindingException("Null destination object on Gameobject: " + this.gameObject.name);
            }

            _propertyInfoCache = GetPropertyInfo(_destination.instance, _destination.member);

            if (_propertyInfoCache == null)
            {
                throw new BindingException("Couldn't find destination property: " + this.ToString() + " on Gameobject: " + this.gameObject.name);
            }

            BindingUtils.ValidateType(sourcePropertyInfo, _propertyInfoCache.PropertyType, _dataAdapterWrapper, this.gameObject);

            return HandlePropertyChanged;
        }

        private void HandlePropertyChanged(object val)
        {
            // Writes stop once the destination object is gone, and _ignoreNullValues lets a null
            // keep the previous value.
            if (_destination.instance != null)
            {
                if (_ignoreNullValues && val == null)
                    return;

                _propertyInfoCache.SetValue(_destination.instance, val, null);
            }            
        }

        public override IEnumerable<MemberInfo> GetMemberInfo()
        {
            var memberInfos = new List<MemberInfo>();

            // Requires a destination instance, and lists the properties declared at each level
            // from its concrete type up to object.
            for (var type = _destination.instance.GetType(); type != null; type = type.BaseType)
            {
                var memberInfo = new MemberInfo();

                memberInfo.type = type;
                memberInfo.memberNames = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(x => x.Name);

                memberInfos.Add(memberInfo);
            }

            return memberInfos;
        }

        public override string ToString()
        {
            return "Destination property: " + _destination.member + ", destination object: " + _destination.instance;
        }
    }
}
