/*
 * Declares text sanitising whose result arrives through an observable, along with batch size
 * limits and debug switches.
 */
using System;
using static FG.Common.PlatformServices;

namespace FG.Common
{
	public struct SanitiserResult
	{
		public string Text;
		public bool HasChanged;
	}

	public interface ISanitiserService
	{
		int BatchMaxByteCount { get; }
		int SeparatorByteCount { get; }
		int? BatchLifetimeMsOverride { get; }
		/// <summary>
		/// The timeout is assigned when the call returns, while the SanitiserResult comes through
		/// the returned observable.
		/// </summary>
		IObservable<SanitiserResult> SanitiseString(string text, out TimeSpan timeout);
		void Update();
		
		void Debug_ToggleAllowOverflowMaxByteCount(bool enabled);
		void Debug_ToggleThrowBatchCountMismatchError(bool enabled);
		void Debug_ForceSetRateLimitingActive(bool active);
	}
}
