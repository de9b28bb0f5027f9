/*
 * Pass-through sanitiser that immediately returns each string unchanged, with HasChanged false and
 * the standard timeout. It reports zero batch and separator sizes and never batches. Its debug
 * hooks are explicit no-op interface implementations, so they are reachable only through
 * ISanitiserService.
 */
using System;
using UniRx;

namespace FG.Common
{
    public class NullSanitiserService : ISanitiserService
    {
        public int BatchMaxByteCount => 0;
        public int SeparatorByteCount => 0;
        public int? BatchLifetimeMsOverride => null;
        
        public IObservable<SanitiserResult> SanitiseString(string text, out TimeSpan timeout)
        {
            timeout = SanitiserConsts.Timeout;
            var result = new SanitiserResult()
            {
                Text = text,
                HasChanged = false
            };
            return Observable.Return(result);
        }

        public void Update()
        { }

        void ISanitiserService.Debug_ToggleAllowOverflowMaxByteCount(bool enabled)
        { }

        void ISanitiserService.Debug_ToggleThrowBatchCountMismatchError(bool enabled)
        { }

        void ISanitiserService.Debug_ForceSetRateLimitingActive(bool active)
        { }
    }
}
