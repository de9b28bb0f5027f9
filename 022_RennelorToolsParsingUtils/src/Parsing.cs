/*
 * Fills a data holder's tables from JSON-shaped dictionaries by reflection, collecting problems
 * instead of stopping. ParseDictionariesParallel parses each table on its own worker: rows are
 * built by ParseObject and TryConvert, and reference members are queued in the shared
 * CMSReferenceCache. CrossReferenceAll must run afterwards to link those references to the
 * finished tables, and ValidateDataDictionaries then reports what was recorded. Each holder's
 * problems and reference records live in a ParseState attached to it through a
 * ConditionalWeakTable. Every write to that state or to the cache is locked, because tables are
 * parsed in parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Rennelor.Tools.ParsingUtils
{
  /// <summary>
  /// The reflection parser. A data holder's public fields typed as Dictionary&lt;string, T&gt;, where T
  /// carries [CMSGroup], are its tables; each is filled from the JSON object under the group key.
  /// Members marked [CMSField] are read from a row's keys. [CMSReference] members hold ids that are
  /// linked to rows of other tables by CrossReferenceAll. Values of the wrong kind, missing required
  /// fields and ids that match no row are kept and handed out by ValidateDataDictionaries.
  /// </summary>
  public static class Parsing
  {
    /// <summary>
    /// DeclaredOnly, combined with the base-type walk in ParseObject, visits each level's members
    /// once, private ones included.
    /// </summary>
    const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    class ParseState
    {
      public readonly List<CMSValidationEntry> Problems = new List<CMSValidationEntry>();
      /// <summary>
      /// One record per reference member, kept so that validation can later check whether linking
      /// filled the member in.
      /// </summary>
      public readonly List<(object Owner, MemberInfo Member, string GroupKey, string ItemId, string Ids)> References =
        new List<(object, MemberInfo, string, string, string)>();
    }

    /// <summary>
    /// Copied into each call. Each table's worker has its own copy; State and Cache are the shared
    /// parts, and they need locking.
    /// </summary>
    struct Context
    {
      public ParseState State;
      public CMSReferenceCache Cache;
      public string GroupKey;
      public string ItemId;
    }

    /// <summary>
    /// Weak keys let a holder's state be collected together with the holder. Parsing the same
    /// holder twice appends to the same state.
    /// </summary>
    static readonly ConditionalWeakTable<object, ParseState> _states = new ConditionalWeakTable<object, ParseState>();

    public static void ParseDictionariesParallel(object data, Dictionary<string, object> jsonData, CMSReferenceCache referenceCache, Action onComplete)
    {
      var state = _states.GetValue(data, _ => new ParseState());
      // Tables are parsed concurrently, one per iteration. Parallel.ForEach blocks until every
      // table is done, so onComplete runs after all of them.
      Parallel.ForEach(GetTables(data.GetType()), table =>
      {
        var context = new Context { State = state, Cache = referenceCache, GroupKey = table.Group.Key };
        // A fresh dictionary of the field's declared type, so each parse replaces the table's
        // earlier contents.
        var dict = (IDictionary)Activator.CreateInstance(table.Field.FieldType);
        // A missing or null group is reported only when it is not marked Optional; either way the
        // field still gets an empty dictionary.
        if (!jsonData.TryGetValue(table.Group.Key, out object rawTable) || rawTable == null)
        {
          if (!table.Group.Optional)
            Report(context, null, "group is missing from the data");
        }
        else
        {
          foreach (var (key, row) in Rows(rawTable))
          {
            // A row's own string id wins over its key. Example: in a keyed table, an entry under
            // key abc with no id field gets id abc. List rows have a null key, so they need an id
            // field.
            context.ItemId = row.TryGetValue("id", out object rawId) && rawId is string id ? id : key;
            if (string.IsNullOrEmpty(context.ItemId))
            {
              Report(context, "id", "row has no id");
              continue;
            }
            // A row keyed by its id need not repeat it.
            var fullRow = row.ContainsKey("id") ? row : new Dictionary<string, object>(row) { ["id"] = context.ItemId };
            // A duplicate id overwrites the earlier row.
            dict[context.ItemId] = ParseObject(table.ItemType, fullRow, context);
          }
        }
        // The field receives the dictionary even when some of its rows reported problems.
        table.Field.SetValue(data, dict);
      });
      onComplete?.Invoke();
    }

    public static void CrossReferenceAll(object data, CMSReferenceCache referenceCache)
    {
      // SetFromDict is generic, so it is closed over each table's item type before being invoked.
      MethodInfo setFromDict = typeof(CMSCachedReference).GetMethod(nameof(CMSCachedReference.SetFromDict));
      foreach (var table in GetTables(data.GetType()))
      {
        // Only tables whose item type is the target of some queued reference are touched.
        if (!referenceCache.TryGetValue(table.ItemType, out var references))
          continue;
        object dict = table.Field.GetValue(data);
        MethodInfo typedSetFromDict = setFromDict.MakeGenericMethod(table.ItemType);
        foreach (CMSCachedReference reference in references)
        {
          try
          {
            typedSetFromDict.Invoke(reference, new[] { dict });
          }
          catch (TargetInvocationException e)
          {
            // Rethrows the exception raised inside SetFromDict with its original stack, instead of
            // the reflection wrapper.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
          }
        }
      }
    }

    /// <summary>
    /// Adds the problems met while parsing, one entry per named reference still unlinked, and
    /// whatever each row's ValidateData reports.
    /// </summary>
    public static void ValidateDataDictionaries(object data, CMSValidationResult result)
    {
      // No state means the holder was never parsed here; in that case only each row's ValidateData
      // runs.
      if (_states.TryGetValue(data, out ParseState state))
      {
        // Taken under the same lock that parsing uses to write to the state.
        lock (state)
        {
          result.AddRange(state.Problems);
          foreach (var reference in state.References)
          {
            object value = GetMember(reference.Owner, reference.Member);
            // A reference counts as unlinked if its member is still null or, for an array, if any
            // slot is null. Example: ids a,b where only a matched give one entry quoting "a,b".
            if (value == null || (value is Array array && array.Cast<object>().Any(item => item == null)))
              result.Add(new CMSValidationEntry(reference.GroupKey, reference.ItemId, reference.Member.Name, $"no row found for reference \"{reference.Ids}\""));
          }
        }
      }

      foreach (var table in GetTables(data.GetType()))
      {
        if (table.Field.GetValue(data) is IDictionary dict)
        {
          // Rows that are not CMSDataGroup are skipped.
          foreach (object item in dict.Values)
            (item as CMSDataGroup)?.ValidateData(result);
        }
      }
    }

    static IEnumerable<(FieldInfo Field, Type ItemType, CMSGroup Group)> GetTables(Type dataType)
    {
      foreach (FieldInfo field in dataType.GetFields(BindingFlags.Instance | BindingFlags.Public))
      {
        // Base types are walked, so a field whose type derives from Dictionary<string, T> still
        // counts as a table.
        for (Type t = field.FieldType; t != null; t = t.BaseType)
        {
          if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) && t.GetGenericArguments()[0] == typeof(string))
          {
            Type itemType = t.GetGenericArguments()[1];
            var group = itemType.GetCustomAttribute<CMSGroup>();
            if (group != null)
              yield return (field, itemType, group);
            // The first Dictionary<string, T> found ends the walk, whether or not T carries
            // [CMSGroup].
            break;
          }
        }
      }
    }

    /// <summary>
    /// A table is either an object of rows keyed by id or a list of rows.
    /// </summary>
    static IEnumerable<(string Key, Dictionary<string, object> Row)> Rows(object rawTable)
    {
      // Only entries whose value is a Dictionary<string, object> count as rows; other values are
      // skipped without a report.
      if (rawTable is IDictionary<string, object> keyed)
      {
        foreach (var pair in keyed)
          if (pair.Value is Dictionary<string, object> row)
            yield return (pair.Key, row);
      }
      else if (rawTable is IList list)
      {
        foreach (object item in list)
          if (item is Dictionary<string, object> row)
            yield return (null, row);
      }
    }

    static object ParseObject(Type type, Dictionary<string, object> row, Context context)
    {
      // The true argument allows a non-public parameterless constructor to be used.
      object target = Activator.CreateInstance(type, true);
      // Walks from the type up through its base types, stopping before object, so inherited
      // [CMSField] members are read too.
      for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
      {
        foreach (MemberInfo member in t.GetMembers(MemberFlags))
        {
          var field = member.GetCustomAttribute<CMSField>();
          if (field == null || !(member is FieldInfo || member is PropertyInfo))
            continue;
          Type memberType = MemberType(member);

          // An absent key and an explicit null are treated alike.
          if (!row.TryGetValue(field.Name, out object raw) || raw == null)
          {
            // Without [CMSDefault], the field is required. With a null default, the member keeps
            // its initial value. A default that fails to convert is dropped without a report.
            var defaultValue = member.GetCustomAttribute<CMSDefault>();
            if (defaultValue == null)
              Report(context, field.Name, "required field is missing");
            else if (defaultValue.Value != null && TryConvert(defaultValue.Value, memberType, context, out object converted))
              SetMember(target, member, converted);
            continue;
          }

          // [CMSEmbeddedReference] members are treated as references only when the raw value is a
          // string; other values are parsed inline, for example as a nested row.
          bool isReference = member.IsDefined(typeof(CMSReference)) || (member.IsDefined(typeof(CMSEmbeddedReference)) && raw is string);
          if (isReference)
          {
            AddReference(target, member, memberType, raw, field.Name, context);
            continue;
          }

          if (TryConvert(raw, memberType, context, out object value))
            SetMember(target, member, value);
          else
            Report(context, field.Name, $"value \"{raw}\" is not a valid {memberType.Name}");
        }
      }
      return target;
    }

    static void AddReference(object owner, MemberInfo member, Type memberType, object raw, string fieldName, Context context)
    {
      CMSCachedReference reference;
      Type referencedType;
      string ids;
      // Array members take a list of ids; items that are not strings become null keys.
      if (memberType.IsArray && raw is IList list)
      {
        var keys = list.Cast<object>().Select(item => item as string).ToList();
        reference = new CMSCachedReferenceArray(owner, member, keys);
        referencedType = memberType.GetElementType();
        // Example: the ids a and b are recorded as "a,b" for the validation message.
        ids = string.Join(",", keys);
      }
      else if (raw is string key)
      {
        reference = new CMSCachedReference(owner, member, key);
        referencedType = memberType;
        ids = key;
      }
      else
      {
        Report(context, fieldName, $"value \"{raw}\" is not a reference id");
        return;
      }

      // The cache and the state are locked separately, because other tables' workers add to both.
      lock (context.Cache)
      {
        if (!context.Cache.TryGetValue(referencedType, out var references))
          context.Cache[referencedType] = references = new List<CMSCachedReference>();
        references.Add(reference);
      }
      lock (context.State)
      {
        context.State.References.Add((owner, member, context.GroupKey, context.ItemId, ids));
      }
    }

    static bool TryConvert(object raw, Type type, Context context, out object value)
    {
      value = null;
      // Strings are not coerced: a number given for a string member fails.
      if (type == typeof(string))
      {
        value = raw as string;
        return value != null;
      }
      if (type == typeof(MixedDataType))
      {
        switch (raw)
        {
          case bool b: value = new MixedDataType(b); return true;
          case string s: value = new MixedDataType(s); return true;
          // JSON integers that arrive as long are narrowed to int.
          case long l: value = new MixedDataType((int)l); return true;
          case int i: value = new MixedDataType(i); return true;
          // Doubles are narrowed to float.
          case double d: value = new MixedDataType((float)d); return true;
          case float f: value = new MixedDataType(f); return true;
        }
        return false;
      }
      if (type.IsEnum)
      {
        // Names are matched ignoring case.
        if (raw is string name && Enum.TryParse(type, name, true, out value))
          return true;
        // Integral numbers are accepted even when no enum member has that value; a double or float
        // fails.
        if (IsNumber(raw) && !(raw is double || raw is float))
        {
          value = Enum.ToObject(type, raw);
          return true;
        }
        value = null;
        return false;
      }
      if (type == typeof(DateTime))
      {
        // A time is an ISO 8601 text, read as UTC.
        if (raw is string text && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime time))
          value = time;
        // A value that is not a string, or that does not parse, leaves value null and fails.
        return value != null;
      }
      if (type == typeof(bool))
      {
        // Only a real bool is accepted; 0, 1 and "true" all fail.
        value = raw as bool?;
        return value != null;
      }
      if (type.IsPrimitive || type == typeof(decimal))
      {
        if (!IsNumber(raw))
          return false;
        // Example: 3.0 converts to 3 for an int member, while 3.5 fails instead of being rounded.
        bool integral = type != typeof(float) && type != typeof(double) && type != typeof(decimal);
        if (integral && (raw is double || raw is float) && Convert.ToDouble(raw) % 1 != 0)
          return false;
        try
        {
          // Out-of-range values, such as 300 for a byte, throw OverflowException and so fail.
          value = Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
          return true;
        }
        catch (OverflowException)
        {
          return false;
        }
      }
      if (typeof(CMSDataCollection).IsAssignableFrom(type))
      {
        if (!(raw is Dictionary<string, object> row))
          return false;
        // Nested rows are parsed with the same context, so their problems carry the outer row's
        // group and id.
        value = ParseObject(type, row, context);
        return true;
      }
      // Arrays and generic collections with one type argument are filled element by element, and
      // one failing element fails the whole list.
      if (raw is IList list && (type.IsArray || (type.IsGenericType && type.GetGenericArguments().Length == 1)))
      {
        Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var items = new List<object>();
        foreach (object rawItem in list)
        {
          if (!TryConvert(rawItem, elementType, context, out object item))
            return false;
          items.Add(item);
        }
        if (type.IsArray)
        {
          Array array = Array.CreateInstance(elementType, items.Count);
          for (int i = 0; i < items.Count; i++)
            array.SetValue(items[i], i);
          value = array;
          return true;
        }
        // A collection that is not an array needs a public Add taking the element type, and a
        // parameterless constructor.
        MethodInfo add = type.GetMethod("Add", new[] { elementType });
        if (add == null)
          return false;
        value = Activator.CreateInstance(type);
        foreach (object item in items)
          add.Invoke(value, new[] { item });
        return true;
      }
      // As a last resort, a raw value that is already of the member's type is used as it is.
      if (type.IsInstanceOfType(raw))
      {
        value = raw;
        return true;
      }
      return false;
    }

    static bool IsNumber(object raw)
    {
      return raw is long || raw is int || raw is double || raw is float || raw is short || raw is byte || raw is uint || raw is ulong || raw is decimal;
    }

    static void Report(Context context, string fieldName, string message)
    {
      var entry = new CMSValidationEntry(context.GroupKey, context.ItemId, fieldName, message);
      lock (context.State)
      {
        context.State.Problems.Add(entry);
      }
      // Each problem is also logged as it is found, when a logger is set.
      ParsingUtils.Logger?.Error(entry.ToString());
    }

    static Type MemberType(MemberInfo member)
    {
      // Only fields and properties reach this point, because ParseObject skips other member kinds.
      return member is PropertyInfo property ? property.PropertyType : ((FieldInfo)member).FieldType;
    }

    static object GetMember(object target, MemberInfo member)
    {
      return member is PropertyInfo property ? property.GetValue(target, null) : ((FieldInfo)member).GetValue(target);
    }

    static void SetMember(object target, MemberInfo member, object value)
    {
      if (member is PropertyInfo property)
        property.SetValue(target, value, null);
      else
        ((FieldInfo)member).SetValue(target, value);
    }
  }
}
