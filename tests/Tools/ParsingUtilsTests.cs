/*
 * Tests the CMS parsing utilities on attribute-annotated classes that declare groups, field names,
 * defaults and references. Parse turns JSON into plain dictionaries and lists, and
 * ParseDictionariesParallel fills a CmsHolder's per-group dictionaries. Its completion callback
 * then links references with CrossReferenceAll, and ValidateDataDictionaries records problems as
 * entries in a CMSValidationResult. Logging is set up once in the static constructor, and one test
 * swaps the logger temporarily and restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Rennelor.Tools.ParsingUtils;
using Xunit;

namespace Tests.Tools
{
    /// <summary>
    /// The group key "colours" fills CmsHolder.Colours.
    /// </summary>
    [CMSGroup("colours")]
    public class CmsColour : CMSDataGroup
    {
        [CMSField("hex")] public string Hex { get; private set; }
    }

    public enum CmsTier { Low, High }

    /// <summary>
    /// Parts have no group of their own and are parsed as array elements inside an item.
    /// </summary>
    public class CmsPart : CMSDataCollection
    {
        [CMSField("n")] public int N { get; private set; }
    }

    [CMSGroup("items")]
    public class CmsItem : CMSDataGroup
    {
        [CMSField("count")] public int Count { get; private set; }
        /// <summary>
        /// When the field is absent, the default is used, which gives box.Weight 10 below.
        /// </summary>
        [CMSField("weight"), CMSDefault(10)] public float Weight { get; private set; }
        [CMSField("enabled")] public bool Enabled { get; private set; }
        [CMSField("tier")] public CmsTier Tier { get; private set; }
        [CMSField("value")] public MixedDataType Value { get; private set; }
        [CMSField("tags"), CMSDefault(null)] public HashSet<string> Tags { get; private set; }
        [CMSField("parts"), CMSDefault(null)] public CmsPart[] Parts { get; private set; }
        /// <summary>
        /// This field holds a colour id that is resolved after parsing. An unknown id is reported
        /// under the property name.
        /// </summary>
        [CMSField("colour"), CMSReference] public CmsColour Colour { get; private set; }
        [CMSField("palette"), CMSReference, CMSDefault(null)] public CmsColour[] Palette { get; private set; }
    }

    /// <summary>
    /// Unlike colours, this group can be absent from the input without producing a validation
    /// entry.
    /// </summary>
    [CMSGroup("extras", true)]
    public class CmsExtra : CMSDataGroup { }

    public class CmsHolder
    {
        public Dictionary<string, CmsColour> Colours;
        public Dictionary<string, CmsItem> Items;
        public Dictionary<string, CmsExtra> Extras;
    }

    public class ParsingUtilsTests
    {
        class ListLogger : ILogger
        {
            /// <summary>
            /// Access is locked because errors may arrive from several threads during parallel
            /// parsing.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            public void Warning(object message) { }
            public void WarningFormat(string format, params object[] args) { }
            public void Error(object message) { lock (Errors) Errors.Add(message.ToString()); }
            public void ErrorFormat(string format, params object[] args) { lock (Errors) Errors.Add(format); }
            public void ThrowException(Exception exception) { lock (Errors) Errors.Add(exception.Message); }
        }

        static ParsingUtilsTests()
        {
            // Runs once before the first test in the class, so the parser has a logger before any
            // Parse call.
            ParsingUtils.Init(new ListLogger(), new Unity3dParsingUtilsAssert());
        }

        /// <summary>
        /// Converts the Newtonsoft token tree into the nested dictionaries, lists and raw values
        /// that the parser takes.
        /// </summary>
        static object Plain(JToken token) => token switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v => v.Value,
            _ => null
        };

        static CmsHolder Parse(string json, out CMSValidationResult result)
        {
            var data = new CmsHolder();
            var cache = new CMSReferenceCache();
            bool completed = false;
            // References are linked only in the completion callback, after every group has been
            // parsed.
            Parsing.ParseDictionariesParallel(data, (Dictionary<string, object>)Plain(JObject.Parse(json)), cache, () =>
            {
                Parsing.CrossReferenceAll(data, cache);
                completed = true;
            });
            // The callback must have run before ParseDictionariesParallel returns.
            Assert.True(completed);
            result = new CMSValidationResult();
            // Validation runs after cross-referencing, so unresolved references are included.
            Parsing.ValidateDataDictionaries(data, result);
            return data;
        }

        [Fact]
        public void ReadsEachFieldKind_AndLinksReferences()
        {
            var data = Parse(@"{
                ""colours"": { ""red"": { ""hex"": ""#f00"" } },
                ""items"": [ { ""id"": ""box"", ""count"": 3, ""enabled"": true, ""tier"": ""high"", ""value"": 2.9,
                              ""tags"": [""a"", ""b""], ""parts"": [ { ""n"": 1 }, { ""n"": 2 } ], ""colour"": ""red"" } ]
            }", out var result);

            Assert.Empty(result);
            Assert.Equal("red", data.Colours["red"].Id);
            var box = data.Items["box"];
            Assert.Equal("box", box.Id);
            Assert.Equal(3, box.Count);
            Assert.Equal(10f, box.Weight);
            Assert.True(box.Enabled);
            Assert.Equal(CmsTier.High, box.Tier);
            // 2.9 read as a MixedDataType gives an IntValue of 2.
            Assert.Equal(2, box.Value.IntValue);
            Assert.Equal(new[] { "a", "b" }, box.Tags.OrderBy(t => t));
            Assert.Equal(new[] { 1, 2 }, box.Parts.Select(p => p.N));
            Assert.Same(data.Colours["red"], box.Colour);
            // A group absent from the input leaves an empty dictionary, not null.
            Assert.Empty(data.Extras);
        }

        [Fact]
        public void BadValuesMissingFieldsAndUnknownReferences_AreReportedAsEntries()
        {
            Parse(@"{
                ""items"": { ""box"": { ""count"": ""three"", ""enabled"": 1, ""tier"": ""huge"", ""value"": true, ""colour"": ""blue"" } }
            }", out var result);

            // The whole colours group is missing, so the entry has no item id.
            Assert.Contains(result, e => e.GroupKey == "colours" && e.ItemId == null && e.Message.Contains("missing"));
            Assert.Contains(result, e => e.ItemId == "box" && e.FieldName == "count" && e.Message.Contains("three"));
            Assert.Contains(result, e => e.FieldName == "enabled");
            Assert.Contains(result, e => e.FieldName == "tier");
            // A MixedDataType accepts a bool, so the value field is not reported.
            Assert.DoesNotContain(result, e => e.FieldName == "value");
            // Reference errors use the C# property name (Colour), not the JSON key.
            Assert.Contains(result, e => e.FieldName == nameof(CmsItem.Colour) && e.Message.Contains("blue"));
            Assert.DoesNotContain(result, e => e.GroupKey == "extras");
        }

        [Fact]
        public void ReferenceArray_SkipsMissingKeysAndShiftsFoundOnesForward()
        {
            var owner = new CmsArrayOwner();
            var reference = new CMSCachedReferenceArray(owner, typeof(CmsArrayOwner).GetField(nameof(CmsArrayOwner.Colours)), new List<string> { "x", "red" });
            var red = new CmsColour();
            reference.SetFromDict(new Dictionary<string, CmsColour> { { "red", red } });
            // "x" is not found, so the found "red" moves to index 0 and the array keeps its length
            // of 2, with null at the end.
            Assert.Equal(new[] { red, null }, owner.Colours);
        }

        [Fact]
        public void ReferenceArrayWithAnEmptyKey_IsReportedThroughTheGamesLoggerAndTheLoadGoesOn()
        {
            // The static logger is saved so the finally block can restore it for other tests.
            var previous = ParsingUtils.Logger;
            var errors = new List<string>();
            UnityEngine.Application.LogCallback log = (condition, _, type) => { if (type == UnityEngine.LogType.Error) errors.Add(condition); };
            // The logger is replaced through reflection with one that writes to Unity's log, whose
            // errors are captured by the handler above.
            typeof(ParsingUtils).GetProperty(nameof(ParsingUtils.Logger)).SetValue(null, new Unity3dParsingUtilsLogger());
            UnityEngine.Application.logMessageReceived += log;
            try
            {
                var data = Parse(@"{
                    ""colours"": { ""red"": { ""hex"": ""#f00"" } },
                    ""items"": { ""box"": { ""palette"": [""red"", """", ""{blue}""] } }
                }", out _);
                // The empty key and the unknown key both leave null slots. The load still returns
                // data, with red in its place.
                Assert.Equal(new[] { data.Colours["red"], null, null }, data.Items["box"].Palette);
                Assert.Contains("Dict for type CmsColour contains a null or empty key", errors);
                Assert.Contains("Dict for type CmsColour missing item {blue}", errors);
            }
            finally
            {
                UnityEngine.Application.logMessageReceived -= log;
                typeof(ParsingUtils).GetProperty(nameof(ParsingUtils.Logger)).SetValue(null, previous);
            }
        }

        /// <summary>
        /// A public field, because CMSCachedReferenceArray is given the field's FieldInfo to write
        /// into.
        /// </summary>
        public class CmsArrayOwner { public CmsColour[] Colours; }
    }
}
