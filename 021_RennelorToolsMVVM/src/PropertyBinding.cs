/*
 * Base for bindings fed by a view-model property. BindImpl climbs from this transform to the
 * nearest ViewModel exposing a public property of the configured name, gets a change handler from
 * the subclass, wraps it with the inspector's data adapters when there are any, and registers it
 * with that view model. The view model and the property's public setter are kept so that SendValue
 * can write values back to the source.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Rennelor.Tools.MVVM
{
    public abstract class PropertyBinding : Binding
    {
        /// <summary>
        /// Static and reused by every SendValue call to avoid allocating; the slot is reset to null
        /// afterwards so no value stays referenced.
        /// </summary>
        private static object[] _paramArray = { null };

        [SerializeField]
        protected DataAdapterWrapper _dataAdapterWrapper;
        [SerializeField]
        [ViewModelMember(ViewModelMemberAttribute.Type.Property)]
        protected string _sourcePropertyName;

        private ViewModel _bound = null;
        private MethodInfo _setMethod;
        /// <summary>
        /// Inner handler that ApplyViaDataAdapters calls last; null when no adapters are
        /// configured.
        /// </summary>
        private ViewModel.PropertyChangedHandler _handlerToApplyToDataAdapters = null;

        protected abstract ViewModel.PropertyChangedHandler GeneratePropertyChangedHandler(ViewModel sourceViewModel, PropertyInfo sourcePropertyInfo);

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _bound = null;
            _handlerToApplyToDataAdapters = null;
            _setMethod = null;
        }

        protected override void BindImpl()
        {
            var toBindData = BuildToBindData();

            if (toBindData.sourcePropertyInfo == null)
            {
                Debug.LogWarning("Invalid bind data, can happen if object are being destoryed during bind");
                return;
            }
            
            // The attribute's DefaultValue, or null when the property has none, goes to
            // RegisterPropertyListener along with the handler.
            var attrib = Attribute.GetCustomAttribute(toBindData.sourcePropertyInfo, typeof(DefaultPropertyValueAttribute)) as DefaultPropertyValueAttribute;
            toBindData.sourceViewModel.RegisterPropertyListener(_sourcePropertyName, toBindData.sourcePropertyInfo, toBindData.handler, attrib?.DefaultValue);

            _bound = toBindData.sourceViewModel;
            // GetSetMethod returns only a public setter, so for a read-only property this is null.
            _setMethod = toBindData.sourcePropertyInfo.GetSetMethod();
        }

        private ToBindData BuildToBindData()
        {
            // Find source view model and property info
            var currentTransform = transform;
            // Filled by GetSourceViewModel with the matched property and passed on, not discarded.
            PropertyInfo ignored;
            var sourceViewModel = GetSourceViewModel(currentTransform, _sourcePropertyName, out ignored);

            if (sourceViewModel == null)
            {
                throw new BindingException("Couldn't find source property " + _sourcePropertyName);
            }

            // Subclasses resolve their destination here and may throw BindingException, so a bad
            // setup fails before any listener is registered.
            var handler = GeneratePropertyChangedHandler(sourceViewModel, ignored);

            if (handler == null)
            {
                throw new BindingException("No handler provided for " + _sourcePropertyName);
            }

            // Adapters sit between the view model and the subclass handler, so the handler
            // receives adapted values.
            handler = ApplyDataAdapters(handler);

            return new ToBindData()
            {
                handler = handler,
                sourceViewModel = sourceViewModel,
                sourcePropertyInfo = ignored
            };
        }

        private struct ToBindData
        {
            public ViewModel sourceViewModel;
            public PropertyInfo sourcePropertyInfo;
            public ViewModel.PropertyChangedHandler handler;
        }

        /// <summary>
        /// Searches through parent GameObjects until a GameObject with the ViewModel component and a valid source property is found
        /// </summary>
        /// <returns>The source view model.</returns>
        /// <param name="currentTransform">Current transform to search from.</param>
        /// <param name="sourcePropertyName">Name of the property currently being searched for.</param>
        /// <param name="sourcePropertyInfo">Returns the property info on the found ViewModel.</param>
        public static ViewModel GetSourceViewModel(Transform currentTransform, string sourcePropertyName, out PropertyInfo sourcePropertyInfo)
        {
            // Checks every ViewModel on one GameObject before moving to its parent, so the nearest
            // match wins; for example, when both this object and its parent expose the property,
            // this object's view model is returned.
            while (currentTransform != null)
            {
                // GetComponents replaces the shared list's contents; the list is cleared on both
                // return paths so it holds no view models between calls.
                currentTransform.GetComponents(_sharedViewModelContainer);

                for (int i = 0; i < _sharedViewModelContainer.Count; i++)
                {
                    var vm = _sharedViewModelContainer [i];

                    PropertyInfo propertyInfo = GetPropertyInfo(vm, sourcePropertyName);

                    if (propertyInfo != null)
                    {
                        sourcePropertyInfo = propertyInfo;
                        _sharedViewModelContainer.Clear();
                        return vm;
                    }
                }

                currentTransform = currentTransform.parent;
            }

            _sharedViewModelContainer.Clear();
            sourcePropertyInfo = null;

            return null;
        }

        /// <summary>
        /// Exact, case-sensitive name match over public instance properties, returning the first
        /// hit or null.
        /// </summary>
        public static PropertyInfo GetPropertyInfo(object obj, string propertyName)
        {            
            var infos = GetAllPropertyInfos(obj);

            foreach (var info in infos)
            {
                if (info.Name == propertyName)
                {
                    return info;
                }
            }

            return null;
        }

        protected static PropertyInfo[] GetAllPropertyInfos(object obj)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public;
            var infos = obj.GetType().GetProperties(flags);
            return infos;
        }

        /// <summary>
        /// Applies the data adapters in the inspector to the underlying value changed event.
        /// </summary>
        /// <param name="handler">Handler.</param>
        private ViewModel.PropertyChangedHandler ApplyDataAdapters(ViewModel.PropertyChangedHandler handler)
        {
            if (_dataAdapterWrapper.adapters != null && _dataAdapterWrapper.adapters.Length > 0)
            {
                // Kept in a field because the returned ApplyViaDataAdapters delegate calls it;
                // each bind replaces it.
                _handlerToApplyToDataAdapters = handler;

                return this.ApplyViaDataAdapters;
            }
            else
            {
                _handlerToApplyToDataAdapters = null;

                return handler;
            }
        }

        /// <summary>
        /// Does the actually conversions, data type data type as far as our inspector represents it,
        /// we only support binding through primitive types less often used primitives => double format etc.
        /// can probably be an adapter, though that may be adding to much as there's not many.
        /// </summary>
        /// <param name="value">Value.</param>
        private void ApplyViaDataAdapters(object value)
        {
            if (_dataAdapterWrapper.adapters != null && _dataAdapterWrapper.adapters.Length > 0 && _handlerToApplyToDataAdapters != null)
            {
                object currentValue = value;

                // Adapters run in array order, each taking the previous output, and null entries
                // are skipped; for example, adapters A then B turn v into B(A(v)).
                foreach(var adapter in _dataAdapterWrapper.adapters)
                {
                    if(adapter != null)
                    {
                        currentValue = adapter.AdaptValue(currentValue);
                    }
                }

                _handlerToApplyToDataAdapters(currentValue);
            }
        }

        protected void SendValue(object value)
        {
            _paramArray [0] = value;
            // With no public setter, the null-conditional skips the call, so write-backs are
            // dropped.
            _setMethod?.Invoke(_bound, _paramArray);
            _paramArray [0] = null;
        }

        public override void ValidateBinding()
        {
            // Runs the full lookup so that failures surface as BindingException, but registers no
            // listener.
            BuildToBindData();
        }

        /// <summary>
        /// Placed on a view-model property to supply the default passed to RegisterPropertyListener
        /// at bind time.
        /// </summary>
        public class DefaultPropertyValueAttribute : Attribute
        {
            public readonly object DefaultValue;

            public DefaultPropertyValueAttribute(object defaultValue)
            {
                DefaultValue = defaultValue;
            }
        }

        /// <summary>
        /// Inspector-set adapter chain; a null or empty array leaves values unchanged.
        /// </summary>
        [Serializable]
        public struct DataAdapterWrapper
        {
            [SerializeField]
            public DataAdapterBase[] adapters;
        }
    }
}
