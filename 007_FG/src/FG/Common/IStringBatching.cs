/*
 * Declares batching of strings into one separator-joined, byte-limited value, with a default
 * lifetime constant of 200.
 */
using System.Text;

namespace FG.Common
{
	public static class StringBatchingConsts
	{
		public const int DefaultLifetimeMs = 200;
	}
	
	public interface IStringBatching
	{
		Encoding Encoding { get; }
		char SeparatorChar { get; }
		int SeparatorByteCount { get; }
		int NumBatchedStrings { get; }
		int RemainingBytes { get; }
		int MsUntilBatchIsSent { get; }
		
		/// <summary>
		/// CanAddValue lets a caller check for room before calling AddValue.
		/// </summary>
		bool CanAddValue(string value);
		void AddValue(string value);
		bool ShouldSendBatch();
		string RetrieveBatchedValue();
		string[] SplitString(string value);
		void Debug_ToggleAllowOverflowMaxByteCount(bool enabled);
	}
}
