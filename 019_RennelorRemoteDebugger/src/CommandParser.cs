/*
 * Discovers every concrete, non-generic type implementing IRemoteDebugger in the loaded
 * assemblies, creates one instance of each and turns its qualifying public instance methods and
 * properties into commands. Parse drives the pass: GetClasses finds types, GetClassMembers lists
 * members, the TryGetCommand helpers build MethodCommand or PropertyCommand objects, and
 * GetMetadata adds category and display name. Instances go into one dictionary by full type name,
 * commands into another by each command's key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine.Profiling;

namespace Rennelor.RemoteDebugger
{
    public static class CommandParser
    {
        /// <summary>
        /// Both dictionaries are created fresh on each call, and the shown code only ever returns
        /// true; exceptions from reflection or constructors propagate to the caller.
        /// </summary>
        public static bool Parse(out RemoteDebuggerInterfaceDictionary remoteInterfaces, out CommandDictionary commands)
        {
            Profiler.BeginSample("Rennelor.RemoteDebugger.CommandParser.Parse");
            remoteInterfaces = new RemoteDebuggerInterfaceDictionary();
            commands = new CommandDictionary();
            List<Type> classes = GetClasses<IRemoteDebugger>();
            foreach (Type classType in classes)
            {
                // Activator.CreateInstance needs a public parameterless constructor, and this
                // instance is later passed to the property helper so values are read from it.
                IRemoteDebugger instance = (IRemoteDebugger)Activator.CreateInstance(classType);
                remoteInterfaces.Add(classType.FullName, instance);
                MemberInfo[] members = GetClassMembers(classType);
                
                foreach (var member in members)
                {
                    var methodInfo = member as MethodInfo;
                    // Only void, parameterless instance methods qualify; property accessors such
                    // as get_X return a value and set_X takes a parameter, so neither becomes a
                    // method command.
                    if (methodInfo != null && 
                        !methodInfo.IsStatic && 
                        methodInfo.ReturnType == typeof(void) &&
                        methodInfo.GetParameters().Length == 0)
                    {
                        Command command;
                        if (TryGetCommandFromMethodInfo(methodInfo, out command))
                        {
                            commands.Add(command.GetKey(),
                                new CommandEntry
                                {
                                    MetaData = GetMetadata(methodInfo, methodInfo.Name),
                                    Command = command
                                });
                        }
                    }
                    
                    var propertyInfo = member as PropertyInfo;
                    // A property needs a non-static getter; write-only properties are skipped
                    // because their current value could not be read.
                    if (propertyInfo != null && propertyInfo.GetGetMethod() != null && (propertyInfo.GetGetMethod().Attributes & MethodAttributes.Static) == 0)
                    {
                        Command command;
                        if (TryGetCommandFromPropertyInfo(propertyInfo, instance, out command))
                        {
                            commands.Add(command.GetKey(),
                                new CommandEntry
                                {
                                    MetaData = GetMetadata(propertyInfo, propertyInfo.Name),
                                    Command = command
                                });
                        }
                    }
                }
            }
            Profiler.EndSample();
            return true;
        }

        /// <summary>
        /// Scans every type of every loaded assembly; interfaces, abstract classes and open
        /// generics are excluded because Activator.CreateInstance could not build them.
        /// </summary>
        static List<Type> GetClasses<T>()
        {
            Type type = typeof(T);
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(s => s.GetTypes())
                .Where(p => type.IsAssignableFrom(p) && !p.IsInterface && !p.IsAbstract && !p.ContainsGenericParameters).ToList();
        }

        static MemberInfo[] GetClassMembers(Type type)
        {
            // Returns public instance members, inherited ones included; fields and events also
            // appear but are ignored by the MethodInfo and PropertyInfo casts in Parse.
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.GetProperty | BindingFlags.SetProperty;
            return type.GetMembers(flags);
        }

        static CommandMetaData GetMetadata(MemberInfo memberInfo, string defaultName)
        {
            CategoryAttribute categoryAttribute = GetAttribute<CategoryAttribute>(memberInfo);
            // Missing attributes fall back to "Default" and the member name, so a property
            // FogDensity marked only with Category("Render") gets category "Render" and display
            // name "FogDensity".
            string category = categoryAttribute == null ? "Default" : categoryAttribute.Category;
            
            DisplayNameAttribute displayNameAttribute = GetAttribute<DisplayNameAttribute>(memberInfo);
            string displayName = displayNameAttribute == null ? defaultName : displayNameAttribute.DisplayName;

            return
                new CommandMetaData
                {
                    DisplayName = displayName,
                    Category = category
                };
        }

        public static T GetAttribute<T>(MemberInfo t) where T : Attribute
        {
            // Returns null when the attribute is absent, which GetMetadata relies on for its
            // defaults.
            return Attribute.GetCustomAttribute(t, typeof(T)) as T;
        }

        /// <summary>
        /// Always succeeds; the Try shape matches the property helper so Parse handles both the
        /// same way.
        /// </summary>
        static bool TryGetCommandFromMethodInfo(MethodInfo methodInfo, out Command command)
        {
            command =
                new MethodCommand
                    {
                        Type = CommandType.Method,
                        ClassName = GetClassName(methodInfo),
                        Name = methodInfo.Name
                    };

            return true;
        }

        static bool TryGetCommandFromPropertyInfo(PropertyInfo propertyInfo, object target, out Command command)
        {
            command = 
                new PropertyCommand
                    {
                        Type = CommandType.Property,
                        ClassName = GetClassName(propertyInfo),
                        Name = propertyInfo.Name,
                        ValueType = ParserUtils.GetPropertyValueType(propertyInfo),
                        Value = PropertyCommand.GetPropertyValue(target, propertyInfo),
                        PropertyInfo = propertyInfo
                    };
            return true;
        }

        static string GetClassName(MemberInfo methodInfo)
        {
            // ReflectedType is the class the member was fetched from, so inherited members take
            // the derived class's name; a nested A.Outer+Inner gives "A.Inner" here while Parse
            // keys instances by FullName "A.Outer+Inner".
            if (methodInfo.ReflectedType != null)
            {
                if (!string.IsNullOrEmpty(methodInfo.ReflectedType.Namespace))
                    return methodInfo.ReflectedType.Namespace + "." + methodInfo.ReflectedType.Name;
                return methodInfo.ReflectedType.Name;
            }
            return "";
        }
    }
}
