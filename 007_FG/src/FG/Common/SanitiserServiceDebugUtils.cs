/*
 * Debug entry points for exercising whichever sanitiser service the current platform provides.
 * Each test fetches the service from PlatformServices, and logs an error and stops if none exists.
 * Strings are submitted one call at a time, so the service's own batching groups them. Limit tests
 * build strings whose total size, separators included, equals the batch byte limit or a multiple
 * of it, and overflow is enabled first when the total exceeds the limit. Every result or error
 * handler turns the overflow allowance back off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

#pragma warning disable 0414

namespace FG.Common
{
    public static class SanitiserServiceDebugUtils
    {
        /// <summary>
        /// Seed words cycled by Debug_CreateFakeName; the non-ASCII entry makes UTF-8 byte counts
        /// differ from character counts.
        /// </summary>
        private static readonly string[] Debug_BasicNameList = new string[]
        {
            "name",
            "shit",
            "fuck",
            "100202020",
            "アンナ ローゼ ピアーソン"
        };

        /// <summary>
        /// Each fragment is submitted as its own string, so the reply must still split into one
        /// part per fragment.
        /// </summary>
        private static readonly string[] Debug_MultilineNameList = new string[]
        {
            "name",
            "shit",
            "f",
            "u",
            "c",
            "k",
            "fu",
            "ck",
            "1234sh",
            "it",
            "fu",
            "ck1234",
            "sjSH",
            "IT",
            "FU",
            "CKam",
            "fuck",
            "name",
            "アンナ ローゼ ピアーソン"
        };
        
        /// <summary>
        /// Only works when the platform's service is TestSanitiserService; otherwise it logs and
        /// leaves the service as it is.
        /// </summary>
        public static void SwitchFakeSanitiserTestCase(TestSanitiserService.TestCase testCase)
        {
            if (!(PlatformServices.Current.SanitiserService is TestSanitiserService sanitiserService))
            {
                Debug.LogError("[SanitiserServiceDebugUtils] No sanitiser exists or it isn't the TestSanitiserService, unable to switch test case");
                return;
            }

            sanitiserService.SetTestCase(testCase);
        }

        public static void TestSanitiserBatchingLimits()
        {
            TestSanitiserBatchLimits(1f);
        }

        public static void MultilineTestSanitiserBatching()
        {
            if (PlatformServices.Current.SanitiserService == null)
            {
                Debug.LogError($"[SanitiserServiceDebugUtils] No sanitiser exists on this platform, unable to run test");
                return;
            }
            
            List<string> strings = new List<string>(Debug_MultilineNameList);

            Debug_SanitiseStrings(strings);
        }

        public static void ForceSanitiserError()
        {
            TestSanitiserBatchLimits(2f);
        }

        public static void ForceSetRateLimitingActive(bool active)
        {
            if (PlatformServices.Current.SanitiserService != null)
            { 
                PlatformServices.Current.SanitiserService.Debug_ForceSetRateLimitingActive(active);
                return;
            }
            
            Debug.LogError($"[SanitiserServiceDebugUtils] No sanitiser exists on this platform, unable to run test");
        }

        public static void ToggleThrowBatchCountMismatchError(bool enabled)
        {
            if (PlatformServices.Current.SanitiserService != null)
            {
                PlatformServices.Current.SanitiserService.Debug_ToggleThrowBatchCountMismatchError(enabled);
                return;
            }

            Debug.LogError($"[SanitiserServiceDebugUtils] No sanitiser exists on this platform, unable to run test");
        }

        private static void TestSanitiserBatchLimits(float multiplyMaxBytesBy = 1f)
        {
            var sanitiserService = PlatformServices.Current.SanitiserService;
            if (sanitiserService == null)
            {
                Debug.LogError($"[SanitiserServiceDebugUtils] No sanitiser exists on this platform, unable to run test");
                return;
            }

            int maxBytes = sanitiserService.BatchMaxByteCount;
            
            // Overflow is allowed before the strings are generated, so a multiplied target can
            // exceed the byte limit; ForceSanitiserError relies on this with a factor of 2.
            if (multiplyMaxBytesBy > 1f)
            {
                sanitiserService.Debug_ToggleAllowOverflowMaxByteCount(true);
                maxBytes = (int)(maxBytes * multiplyMaxBytesBy);
            }

            var strings = GenerateStringsOfTotalBytes(maxBytes, sanitiserService.SeparatorByteCount);
            
            Debug_SanitiseStrings(strings);
        }

        private static void Debug_SanitiseStrings(List<string> strings)
        {
            var sanitiserService = PlatformServices.Current.SanitiserService;
            for (int i = 0, num = strings.Count; i < num; ++i)
            {
                var str = strings[i];
                
                // Each string gets its own subscription, observed on the main thread and bounded
                // by the timeout the service reports for it.
                var observable = sanitiserService.SanitiseString(str, out var timeout)
                                                 .ObserveOnMainThread()
                                                 .Timeout(timeout);
                
                // str is captured per iteration, so a failure logs the exact string that failed.
                observable.Subscribe(Debug_HandleSanitiseFinished,
                                     error => Debug_HandleSanitiseFailed(str, error));
            }
        }

        private static void Debug_HandleSanitiseFinished(SanitiserResult result)
        {
            GDbg.DebugLog($"[SanitiserServiceDebugUtils] Sanitise string finished, HasChanged = {result.HasChanged}, Text = {result.Text}");
            // Overflow is switched off after every result, so it stays on only until the first
            // string of a test finishes.
            PlatformServices.Current.SanitiserService.Debug_ToggleAllowOverflowMaxByteCount(false);
        }

        private static void Debug_HandleSanitiseFailed(string str, System.Exception error)
        {
            GDbg.DebugLogWarning($"[SanitiserServiceDebugUtils] Sanitise string failed, Value = {str}, Error = {error.Message}");
            PlatformServices.Current.SanitiserService.Debug_ToggleAllowOverflowMaxByteCount(false);
        }

        /// <summary>
        /// Example, if every fake name were 12 bytes, with totalBytes 100 and separatorBytes 3: the
        /// first name uses 12, then each further name uses 15, reaching 87. The next would make
        /// 102, which is over the 90 cutoff, so the loop stops. A filler of 100 - 87 - 3 = 10 'z'
        /// characters then brings the joined total to exactly 100.
        /// </summary>
        private static List<string> GenerateStringsOfTotalBytes(int totalBytes, int separatorBytes)
        {
            var strings = new List<string>();
            int index = 0;
            int usedBytes = 0;
            while (true)
            {
                string name = Debug_CreateFakeName(index);
                int nameBytes = index != 0 ? separatorBytes : 0;
                nameBytes += Encoding.UTF8.GetByteCount(name);
                // Stopping 10 bytes short leaves room for the filler string and its separator.
                if (usedBytes + nameBytes > totalBytes - 10)
                    break;

                strings.Add(name);
                usedBytes += nameBytes;
                ++index;
            }

            int remainingBytes = totalBytes - usedBytes - separatorBytes;
            strings.Add(new string('z', remainingBytes));
            return strings;
        }
        
        private static string Debug_CreateFakeName(int index)
        {
            // Unity's integer Random.Range excludes its upper bound, so the number is drawn from
            // 1000 to 9998. Each name is wrapped in the same 4-digit number on both sides.
            int number = Random.Range(1000, 9999);
            return $"{number}{Debug_BasicNameList[index % Debug_BasicNameList.Length]}{number}";
        }
    }
}
