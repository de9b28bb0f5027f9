/*
 * Declares attributes that tag data classes and their members for a CMS parser, plus the logging,
 * assert and pause hooks that parser reports through. ParsingUtils keeps these hooks in static
 * properties, and Init must run before any code that reads ParsingUtils.Logger, including the
 * cached reference classes below, which use it on failure. CMSCachedReference remembers a target
 * object, a field or property, and a string key, so the value can be assigned later from a
 * string-keyed dictionary. CMSCachedReferenceArray does the same with a list of keys and assigns
 * an array.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Scripting;

namespace Rennelor.Tools.ParsingUtils
{
  [AttributeUsage(AttributeTargets.Class)]
  public class CMSGroup : Attribute {
    public string Key { get; }
    public bool Optional { get; }
    /// <summary>
    /// groupId is exposed as Key, and optional defaults to false when the attribute omits it.
    /// </summary>
    public CMSGroup(String groupId, bool optional = false) {
      Key = groupId;
      Optional = optional;
    }
  }
  
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class CMSCollectionField : Attribute {
    public string Name { get; }
  }

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class CMSReference : Attribute {}

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class CMSEmbeddedReference : Attribute {}

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class CMSDefault : Attribute {
	    public object Value { get; }

	    public CMSDefault() {
		    Value = null;
	    }

	    public CMSDefault(object value) {
		    Value = value;
	    }
  }

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class CMSParseFunction : Attribute {
    public string FunctionName { get; }
  }

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class CMSIndexedDictionary : Attribute {
    public string FieldIndex { get; }
  }
  
  public abstract class BaseAsserts {
    private const string ConditionSymbol = "DEBUG";

    /// <summary>
    /// Because of Conditional, calls to these methods are left out of any caller compiled without
    /// DEBUG, and their argument expressions are not evaluated.
    /// </summary>
    [System.Diagnostics.Conditional(ConditionSymbol)]
    public abstract void IsTrue(bool condition, string message);

    [System.Diagnostics.Conditional(ConditionSymbol)]
    public abstract void Fail(string message);

    [System.Diagnostics.Conditional(ConditionSymbol)]
    public abstract void IsNotNull<T>(T value, string message) where T : class;

    [System.Diagnostics.Conditional(ConditionSymbol)]
    public abstract void IsNotNull(object value, string message);
  }
  
  public class Unity3dParsingUtilsAssert : BaseAsserts {

    public override void IsTrue(bool condition, string message) => UnityEngine.Assertions.Assert.IsTrue(condition, message);
		

    /// <summary>
    /// Passes a false condition, so Unity's assertion reports the message whenever this runs.
    /// </summary>
    public override void Fail(string message) => UnityEngine.Assertions.Assert.IsTrue(false, message);

    public override void IsNotNull<T>(T value, string message) => UnityEngine.Assertions.Assert.IsNotNull(value, message);

    public override void IsNotNull(object value, string message) => UnityEngine.Assertions.Assert.IsNotNull(value, message);
  }
  
  public class Unity3dParsingUtilsLogger : ILogger {
    public void Warning(object message) {
      UnityEngine.Debug.LogWarning(message);
    }

    public void WarningFormat(string format, params object[] args) {
      UnityEngine.Debug.LogWarningFormat(format, args);
    }
    
    public void Error(object message) {
      UnityEngine.Debug.LogError(message);
    }
    
    public void ErrorFormat(string format, params object[] args) {
      UnityEngine.Debug.LogErrorFormat(format, args);
    }

    /// <summary>
    /// Throws the given exception as is, so a caller going through Logger.ThrowException stops at
    /// that call when this logger is in use.
    /// </summary>
    public void ThrowException(Exception exception) {
      throw exception;
    }
  }
  
  public static class Unity3dParsingUtilsPauseer {
    public static void Pause() {
    }
  }

  public class ParsingException : Exception {
    public string UserFriendlyMessage { get; }
    public ParsingException(string message, string userFriendlyMessage = null) : base(message) {
      UserFriendlyMessage = userFriendlyMessage;
    }
  }

  public static class ParsingUtils {
    public delegate void PauseApplicationDelegate();
    
    public static bool IsInitialised { get; private set; }
    public static ILogger Logger { get; private set; }
    public static BaseAsserts Assert { get; private set; }

    public static PauseApplicationDelegate PauseDelegate  { get; private set; }

    /// <summary>
    /// Only the first call takes effect. Later calls log a warning through the first logger and
    /// keep the original logger, asserts and delegate. Until Init runs, Logger and Assert are null.
    /// </summary>
    public static void Init(ILogger logger, BaseAsserts assert, PauseApplicationDelegate pauseApplicationDelegate=null) {
      if (IsInitialised) {
        Logger.Warning("ParsingUtils is already initialised");
        return;
      }
      Logger = logger;
      Assert = assert;
      PauseDelegate = pauseApplicationDelegate;
      IsInitialised = true;
    }
  }

  public abstract class CMSDataCollection {
    public CMSDataCollection() {}
  }

  public class CMSDataGroup : CMSDataCollection {
    [CMSField("id")]

    [Preserve]
    public string Id { get; protected set; }

    public CMSDataGroup() {}

    public virtual void ValidateData(CMSValidationResult validationResults) {
    }
    
    /// <summary>
    /// Any non-string input, including null, returns null. Pieces are not trimmed, so "a, b" gives
    /// "a" and " b", and an empty string gives one empty element.
    /// </summary>
    public string[] ParseCommaSeparatedString(object input) {
      if (input is not string inputList) {
        return null;
      }
      return inputList.Split(',');
    }
  }

  public class MixedDataType {
    public bool BoolValue { get; }
    public string StringValue { get; }
    public int IntValue { get; }
    public float FloatValue { get; }

    public MixedDataType(bool boolValue) {
      BoolValue = boolValue;
    }
    
    public MixedDataType(string stringValue) {
      StringValue = stringValue;
    }
    
    /// <summary>
    /// Fills FloatValue as well, so 3 also gives 3.0f. The other members keep their defaults
    /// (false, null).
    /// </summary>
    public MixedDataType(int intValue) {
      IntValue = intValue;
      FloatValue = IntValue;
    }
    
    /// <summary>
    /// The cast truncates toward zero: 2.7f gives IntValue 2, and -2.7f gives -2.
    /// </summary>
    public MixedDataType(float floatValue) {
      FloatValue = floatValue;
      IntValue = (int)FloatValue;
    }
  }

  public class CMSCachedReference {
    private readonly object _parent;
    private readonly MemberInfo _field;
    private readonly string _key;

    public CMSCachedReference() {}
    
    public CMSCachedReference(object parent, MemberInfo field, string key) {
      _parent = parent;
      _field = field;
      _key = key;
    }
    
    /// <summary>
    /// Reads dict[_key] and assigns it to the property or field on _parent. A missing key or an
    /// incompatible value type is caught and rethrown through Logger.ThrowException, with the
    /// member name and key added. A member that is neither a property nor a field is left
    /// unchanged.
    /// </summary>
    public virtual void SetFromDict<T>(Dictionary<string, T> dict) {
      try {
        if (_field is PropertyInfo property) {
          property.SetValue(_parent, dict[_key], null);
        } else if (_field is FieldInfo field) {
          field.SetValue(_parent, dict[_key]);
        }
      } catch (Exception e) {
        ParsingUtils.Logger.ThrowException(new Exception($"Failed to set value from dict, field: {_field.Name}, key: {_key}\n{e}"));
      }
    }
  }

  public class CMSCachedReferenceArray : CMSCachedReference {
    /// <summary>
    /// These private fields hide the base class ones. The base fields stay unset because the base
    /// parameterless constructor runs.
    /// </summary>
    private readonly object _parent;
    private readonly MemberInfo _field;
    private readonly List<string> _keys;
    
    public CMSCachedReferenceArray(object parent, MemberInfo field, List<string> keys) {
      _parent = parent;
      _field = field;
      _keys = keys;
    }
    
    /// <summary>
    /// Found items are packed from the front via arrayIndex, so skipped keys leave default slots at
    /// the end, not gaps. Example: keys ["a","x","b"] with "x" missing give [A, B, default].
    /// </summary>
    public override void SetFromDict<T>(Dictionary<string, T> dict) {
      var array = new T[_keys.Count];
      var arrayIndex = 0;
      for (int i = 0; i < array.Length; i++) {
        string key = _keys[i];
        if (!string.IsNullOrEmpty(key)) {
          if (!dict.TryGetValue(key, out var t)) {
            try {
              // A missing key logs an error and calls the pause delegate if one was set, then the
              // loop continues. A FormatException from formatting is passed to ThrowException.
              ParsingUtils.Logger.ErrorFormat("Dict for type {0} missing item {1}", typeof(T).Name, key);
              ParsingUtils.PauseDelegate?.Invoke();
            } catch (FormatException e) {
              ParsingUtils.Logger.ThrowException(e);
            }
          } else {
            array[arrayIndex++] = t;
          }
        } else {
          // A null or empty key only logs; the pause delegate is not called.
          ParsingUtils.Logger.ErrorFormat("Dict for type {0} contains a null or empty key", typeof(T).Name);
        }
      }

      // The array is assigned even when some keys were missing or empty.
      if (_field is PropertyInfo property) {
        property.SetValue(_parent, array, null);
      } else if (_field is FieldInfo field) {
        field.SetValue(_parent, array);
      }
    }
  }
  
  /// <summary>
  /// Keyed by Type, each entry holds the pending references whose values will come from that type's
  /// dictionary.
  /// </summary>
  public class CMSReferenceCache: Dictionary<Type, List<CMSCachedReference>> { }
  
  public class CMSValidationResult : List<CMSValidationEntry> { }
}
