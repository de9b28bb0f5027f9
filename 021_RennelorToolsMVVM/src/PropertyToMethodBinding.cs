/*
 * Calls a public method on the destination object with each new view-model value. At bind time it
 * finds the method by name, requires exactly one parameter and checks that parameter's type
 * against the source property. Afterwards, each change fills a reused one-element argument array
 * and invokes the method. GetMemberInfo lists public method names for each type in the
 * destination's hierarchy.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace Rennelor.Tools.MVVM
{
    public class PropertyToMethodBinding : PropertyToMemberBinding
    {
        [SerializeField]
        private bool _ignoreEmptyValue = true;
        
        /// <summary>
        /// Reused argument arrays indexed by parameter count minus one; since binding requires one
        /// parameter, index 0 is the one used.
        /// </summary>
        protected object[][] _parameterArrays = { new object[1], new object[2] };

        private MethodInfo _methodInfo;
        private int _parametersLastIndex = 0;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _parameterArrays = null;
            _methodInfo = null;
        }

        protected override ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo)
        {
            // Matches by name only, so with overloads the first method reflection returns is the
            // one checked below.
            _methodInfo = GetMethodInfo(_destination.instance, _destination.member);

            if (_methodInfo == null)
            {
                throw new BindingException("Couldn't find destination method " + _destination.member + " on " + _destination.instance);
            }

            ParameterInfo[] parameterInfos = _methodInfo.GetParameters();

            if (parameterInfos.Length != 1)
            {
                throw new BindingException("Method must have 1 parameter (had " + parameterInfos.Length);
            }

            _parametersLastIndex = parameterInfos.Length - 1;
            BindingUtils.ValidateType(sourcePropertyInfo, parameterInfos[0].ParameterType, _dataAdapterWrapper, this.gameObject);

            return HandlePropertyChange;
        }

        private void HandlePropertyChange(object newValue)
        {
            // Null is never passed on, and empty strings are skipped while _ignoreEmptyValue is
            // set; other values, such as "a", invoke the method.
            if (_methodInfo != null && _destination.instance != null && newValue != null && !(_ignoreEmptyValue && newValue as string == string.Empty))
            {
                _parameterArrays [_parametersLastIndex] [0] = newValue;
                _methodInfo.Invoke(_destination.instance, _parameterArrays[_parametersLastIndex]);
            }
        }

        public static MethodInfo GetMethodInfo(object obj, string methodName)
        {
            MethodInfo[] infos = GetAllMethodInfos(obj);

            foreach (var info in infos)
            {
                if (info.Name == methodName)
                {
                    return info;
                }
            }

            return null;
        }

        public override IEnumerable<MemberInfo> GetMemberInfo()
        {
            var memberInfos = new List<MemberInfo>();

            // Requires a destination instance, and walks from its concrete type up to object,
            // listing the methods declared at each level.
            for (var type = _destination.instance.GetType(); type != null; type = type.BaseType)
            {
                var memberInfo = new MemberInfo();

                memberInfo.type = type;
                // ToArray evaluates the names now rather than lazily at enumeration time.
                memberInfo.memberNames = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(x => x.Name).ToArray();

                memberInfos.Add(memberInfo);
            }

            return memberInfos;
        }

        private static MethodInfo[] GetAllMethodInfos(object obj)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public;
            var infos = obj.GetType().GetMethods(flags);
            return infos;
        }
    }
}
