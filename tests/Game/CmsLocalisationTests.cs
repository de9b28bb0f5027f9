/*
 * These xUnit tests parse an inline JSON content set into the game's definition types and check
 * what the game reads back from it. The JSON is first turned into plain dictionaries, then parsed,
 * cross-referenced and validated through the CMS parsing calls. The tests check nickname and
 * string lookups, a DLC level entry's validity under a CMSLoader installed by reflection and
 * restored afterwards, and that a label and a report pop-up show localised text. Those last two
 * tests never give their LocalisedStrings any content, so every key shows in its bracketed
 * fallback form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common.CMS;
using FG.Common.Definition;
using Newtonsoft.Json.Linq;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class CmsLocalisationTests
    {
        // The tables the pre-login and full CMS sets hold, under the game's own data types.
        public class Content
        {
            public LocalisedStringData LocalisedStrings;
            public RaritiesData Rarities;
            public NicknamesData Nicknames;
        }

        /// <summary>
        /// Every method is empty, so parsing warnings, errors and exceptions are dropped rather
        /// than logged or thrown.
        /// </summary>
        class NullLogger : Rennelor.Tools.ParsingUtils.ILogger
        {
            public void Warning(object message) { }
            public void WarningFormat(string format, params object[] args) { }
            public void Error(object message) { }
            public void ErrorFormat(string format, params object[] args) { }
            public void ThrowException(Exception exception) { }
        }

        /// <summary>
        /// Recursively turns a JToken tree into dictionaries, lists and raw values; anything else
        /// becomes null.
        /// </summary>
        static object Plain(JToken token) => token switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v => v.Value,
            _ => null
        };

        [Fact]
        public void ContentIsParsedIntoDefinitions_AndStringsAreLookedUpWithFallback()
        {
            ParsingUtils.Init(new NullLogger(), new Unity3dParsingUtilsAssert());
            var json = (Dictionary<string, object>)Plain(JObject.Parse(@"{
                ""localised_strings"": { ""Nick_Speedy"": { ""text"": ""Speedy\\nBean"" }, ""rarity_rare"": { ""text"": ""Rare"" } },
                ""rarities"": { ""rare"": { ""name"": ""rarity_rare"", ""level"": 2 } },
                ""cosmetics_nicknames"": [ { ""id"": ""speedy"", ""name"": ""Nick_Speedy"", ""rarity"": ""rare"" } ]
            }"));

            var content = new Content();
            var cache = new CMSReferenceCache();
            // After parsing, the callback cross-references the tables, so the nickname's "rarity"
            // and "name" ids resolve to the parsed rarity and string objects checked below.
            Parsing.ParseDictionariesParallel(content, json, cache, () => Parsing.CrossReferenceAll(content, cache));
            var result = new CMSValidationResult();
            Parsing.ValidateDataDictionaries(content, result);
            // An empty validation result means the content raised no validation issue.
            Assert.Empty(result);

            var nicknames = ScriptableObject.CreateInstance<NicknamesSO>();
            nicknames.Init(content.Nicknames);
            Nickname speedy = nicknames.Nicknames["speedy"];
            // The full id joins the table key and the item id with a dot.
            Assert.Equal("cosmetics_nicknames.speedy", speedy.FullItemId);
            Assert.Same(content.LocalisedStrings["Nick_Speedy"], speedy.Name);
            Assert.Equal(2, speedy.ItemRarity.RarityLevel);
            // The rarity's name id "rarity_rare" resolves through the string table to "Rare".
            Assert.Equal("Rare", (string)speedy.ItemRarity.Name);

            var strings = ScriptableObject.CreateInstance<LocalisedStrings>();
            string early = null;
            // Registered before Init with a lower-case key, so the callback waits; it runs once
            // Init loads the table.
            strings.AssignWhenReady(s => early = s, "nick_speedy");
            Assert.Null(early);
            strings.Init(content.LocalisedStrings);

            // Keys are case-insensitive, an escaped line break becomes a real one, and a missing
            // key falls back to the key in brackets.
            Assert.Equal("Speedy" + Environment.NewLine + "Bean", early);
            Assert.Equal(early, strings.GetString(speedy.Name.Id));
            // An unknown key comes back wrapped in brackets.
            Assert.Equal("[menu_play]", strings.GetString("menu_play"));
            // An empty key gives an empty string, not "[]".
            Assert.Equal(string.Empty, strings.GetString(""));
            // The fallback lookup does not add the missing key to the table.
            Assert.False(strings.ContainsString("menu_play"));
        }

        public class DlcContent
        {
            public DlcLevelsJSONData DlcLevelsJSON;
        }

        // An entry loaded from the DLC level JSON sheet is valid while the sheet holds it.
        [Fact]
        public void DlcLevelJsonEntryLoadedFromTheSheetIsValid()
        {
            ParsingUtils.Init(new NullLogger(), new Unity3dParsingUtilsAssert());
            var json = (Dictionary<string, object>)Plain(JObject.Parse(@"{
                ""dlc_levels_json"": { ""level_a"": { ""dlc_level"": { ""path"": ""levels/a.json"", ""version"": ""1"" } } }
            }"));
            var content = new DlcContent();
            var cache = new CMSReferenceCache();
            Parsing.ParseDictionariesParallel(content, json, cache, () => Parsing.CrossReferenceAll(content, cache));

            var previousLoader = CMSLoader.Instance;
            var loaderObject = new GameObject("cms");
            // Deactivated before the component is added, so Unity runs none of the loader's own
            // start-up while the test sets its data.
            loaderObject.SetActive(false);
            var loader = loaderObject.AddComponent<CMSLoader>();
            // The loader holds only this parsed table and becomes the instance, so IsValid below
            // checks the entry against it.
            typeof(CMSLoader).GetProperty("CMSData").SetValue(loader, new FallGuysCMSData { DlcLevelsJSON = content.DlcLevelsJSON });
            typeof(CMSLoader).GetProperty("Instance").SetValue(null, loader);
            try
            {
                DlcLevelsJSONSchema entry = content.DlcLevelsJSON["level_a"];
                Assert.Equal("levels/a.json", entry.DlcLevel.Path);
                Assert.True(entry.IsValid());
                // With its instance removed, the entry no longer counts as valid.
                entry.RemoveUGCInstance();
                Assert.False(entry.IsValid());
            }
            finally
            {
                // Puts back the earlier loader, even when an assert fails, so other tests see the
                // loader they had.
                typeof(CMSLoader).GetProperty("Instance").SetValue(null, previousLoader);
                UnityEngine.Object.DestroyImmediate(loaderObject);
            }
        }

        // A label shown once, then hidden and given a new key, shows the new key's text when shown again.
        [Fact]
        public void AHiddenLabelGivenANewKeyShowsItsTextWhenShownAgain()
        {
            var go = new GameObject("label");
            // Kept inactive until the strings and key are set, so the label first fills its text
            // on activation.
            go.SetActive(false);
            var text = go.AddComponent<TMPro.TextMeshProUGUI>();
            var label = go.AddComponent<LocalisedStaticLabel>();
            // These strings are never initialised, so the text is the bracketed key.
            Tests.UI.Fields.Set(label, "_localisedStrings", ScriptableObject.CreateInstance<LocalisedStrings>());
            label.SetLocalisationKey("menu_play");
            go.SetActive(true);
            Assert.Equal("[menu_play]", text.text);

            go.SetActive(false);
            // The key changes while the label is disabled; re-enabling it must refresh the text
            // from the new key.
            label.SetLocalisationKey("menu_quit");
            go.SetActive(true);
            Assert.Equal("[menu_quit]", text.text);
            UnityEngine.Object.DestroyImmediate(go);
        }

        // A player report's result pop-up shows its header and body as localised text, not as their keys.
        [Fact]
        public void APlayerReportsResultPopUpShowsLocalisedText()
        {
            var go = new GameObject("player report");
            go.SetActive(false);
            var report = go.AddComponent<BrisaRa.UI.PlayerReportViewModel>();
            var result = new GameObject("result");
            // Starts hidden, so the activeSelf check proves OpenResultPopUp showed it.
            result.SetActive(false);
            Tests.UI.Fields.Set(report, "_localisedStrings", ScriptableObject.CreateInstance<LocalisedStrings>());
            Tests.UI.Fields.Set(report, "_resultPopUp", result);

            report.OpenResultPopUp();

            Assert.True(result.activeSelf);
            // The bracketed form proves the header went through the empty string table rather than
            // being shown as the raw key.
            Assert.Equal("[report_error_header]", report.ResultPopUpHeader);
            Assert.Equal("[report_error_body]", report.ResultPopUpBody);
            UnityEngine.Object.DestroyImmediate(result);
            UnityEngine.Object.DestroyImmediate(go);
        }
    }
}
