/*
 * Static front for a debug-menu implementation that is injected later. Until InjectInstance
 * supplies a concrete subclass, IsEnabled is false, opening a menu logs an error and closing one
 * does nothing; afterwards both calls pass the type and instance on to the subclass.
 */
using System;

namespace BrisaRa
{
    public abstract class ClientDebugMenuManager
    {
        private static ClientDebugMenuManager _instance;

        public static bool IsEnabled => _instance != null;

        public static void OpenDebugMenuFor(Type type, object instance = null)
        {
            if (_instance != null)
            {
                _instance.InternalOpenDebugMenuFor(type, instance);
            }
            else
            {
                MIVAREX.Utility.GDbg.DebugLogError("Debug menus are not available in this build");
            }
        }
        /// <summary>
        /// The generic overloads pass the static type T, not the runtime type of the instance.
        /// </summary>
        public static void OpenDebugMenuFor<T>(T instance) => OpenDebugMenuFor(typeof(T), instance);

        public static void CloseDebugMenuFor(Type type, object instance)
        {
            if (_instance != null)
            {
                _instance.InternalCloseDebugMenuFor(type, instance);
            }
        }
        public static void CloseDebugMenuFor<T>(T instance) => CloseDebugMenuFor(typeof(T), instance);
        /// <summary>
        /// Passing null disables debug menus again.
        /// </summary>
        public static void InjectInstance(ClientDebugMenuManager instance) => _instance = instance;

        protected abstract void InternalOpenDebugMenuFor(Type type, object instance);
        protected abstract void InternalCloseDebugMenuFor(Type type, object instance);
    }
}
