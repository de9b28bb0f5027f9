using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace Rennelor.RemoteDebugger
{
    public enum CommandType
    {
        Method,
        Property
    }

    public enum PropertyValueType
    {
        Undefined,
        Int,
        Float,
        String,
        Bool
    }

    /// <summary>
    /// One remote debug command: a method to call or a property to read and write on the class
    /// named by ClassName.
    /// </summary>
    public abstract class Command
    {
        public CommandType Type;
        public string ClassName;
        public string Name;

        /// <summary>
        /// The class name and member name, which together are unique across all scanned classes.
        /// </summary>
        public string GetKey()
        {
            return ClassName + "." + Name;
        }
    }

    public class MethodCommand : Command
    {
    }

    public class PropertyCommand : Command
    {
        public PropertyValueType ValueType;
        public object Value;

        [JsonIgnore]
        public PropertyInfo PropertyInfo;

        public static object GetPropertyValue(object target, PropertyInfo propertyInfo)
        {
            return propertyInfo.GetValue(target, null);
        }
    }

    public class CommandMetaData
    {
        public string DisplayName;
        public string Category;
    }

    public class CommandEntry
    {
        public CommandMetaData MetaData;
        public Command Command;
    }

    /// <summary>
    /// Commands keyed by Command.GetKey().
    /// </summary>
    public class CommandDictionary : Dictionary<string, CommandEntry>
    {
    }

    /// <summary>
    /// The one instance of each IRemoteDebugger class, keyed by its full type name.
    /// </summary>
    public class RemoteDebuggerInterfaceDictionary : Dictionary<string, IRemoteDebugger>
    {
    }
}
