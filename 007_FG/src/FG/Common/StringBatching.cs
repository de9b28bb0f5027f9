/*
 * Collects strings into batches bounded by size limits and released once a time window has passed.
 * StringConcatBatching joins values into one string with a separator, counting UTF-8 bytes, and
 * SplitString later splits it back. ListStringBatching keeps values as separate entries with
 * sequential ids under character and byte limits. DisabledStringBatching holds one value at a
 * time, which is ready to send at once. Callers check CanAddValue before AddValue and poll
 * ShouldSendBatch before retrieving, and retrieving empties the batch and resets the timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
	public interface IStringBatching
	{
		Encoding Encoding { get; }

		char SeparatorChar { get; }
		int SeparatorByteCount { get; }
		int NumBatchedStrings { get; }
		int RemainingBytes { get; }
		int MsUntilBatchIsSent { get; }
		
		bool CanAddValue(string value);
		void AddValue(string value);
		bool ShouldSendBatch();

		string RetrieveBatchedValue();

		string[] SplitString(string value);

		void Debug_ToggleAllowOverflowMaxByteCount(bool enabled);
	}

	public class StringConcatBatching : IStringBatching
	{
		/// <summary>
		/// U+241E, three bytes in UTF-8; AddValue strips it from values so splitting stays exact.
		/// </summary>
		public const char DefaultSeparator = '␞';

		public Encoding Encoding { get; }

		private readonly int _maxBytesCount;
		private readonly char _separator;
		private readonly int _batchLifetimeMs;

		private StringBuilder _batchedValue;
		/// <summary>
		/// Running UTF-8 byte count of the builder's contents, separators included, so checks
		/// needn't re-encode the whole batch.
		/// </summary>
		private int _currentByteCount;
		private bool _debugAllowOverflowMaxByteCount;
		
		/// <summary>
		/// Starts when the first value enters an empty batch and is reset on retrieval.
		/// </summary>
		private readonly Stopwatch _timer = new Stopwatch();

		public char SeparatorChar => _separator;
		public int SeparatorByteCount { get; }
		public int NumBatchedStrings { get; private set; }
		public int RemainingBytes 
		{
			get
			{
				if (_debugAllowOverflowMaxByteCount)
				{
					return _maxBytesCount; // dummy value
				}

				return _maxBytesCount - _currentByteCount;
			}
		}
		/// <summary>
		/// Clamped at 0; before anything is added the stopwatch reads 0, so the full lifetime is
		/// reported.
		/// </summary>
		public int MsUntilBatchIsSent => Mathf.Max(_batchLifetimeMs - (int)_timer.ElapsedMilliseconds, 0);
		
		public StringConcatBatching(int maxBytesCount, char separator = DefaultSeparator, int batchLifetimeMs = 200)
		{
			Encoding = Encoding.UTF8;	// all batched string encodings must use the same schema.
			// Capacity is counted in chars, and every char costs at least one UTF-8 byte, so the
			// byte limit is reached first. Appending past the max capacity throws, which is why
			// callers must check CanAddValue before AddValue.
			_batchedValue = new StringBuilder(maxBytesCount, maxBytesCount);
			_maxBytesCount = maxBytesCount;
			_separator = separator;
			SeparatorByteCount = Encoding.GetByteCount(_separator.ToString());
			_batchLifetimeMs = batchLifetimeMs;
		}
		
		/// <summary>
		/// The first value needs no separator. Example: with a limit of 10, 6 bytes batched and a
		/// 2-byte value, 6 + 3 + 2 = 11, so the value is rejected.
		/// </summary>
		public bool CanAddValue(string value)
		{
			if (_debugAllowOverflowMaxByteCount)
			{
				return true;
			}

			var valueByteCount = Encoding.GetByteCount(value);
			if (_batchedValue.Length == 0)
			{
				return valueByteCount <= _maxBytesCount;
			}
			else
			{
				return (_currentByteCount + SeparatorByteCount + valueByteCount) <= _maxBytesCount;
			}
		}

		public void AddValue(string value)
		{
			// Stripping can only lower the value's byte cost, so an earlier CanAddValue answer for
			// the unstripped value still holds.
			if (value.IndexOf(_separator) >= 0)
			{
				UnityEngine.Debug.LogError("[StringConcatBatching] Removing separator character from user's name, otherwise it'll break splitting the string later");
				value = value.Replace(_separator.ToString(), string.Empty);
			}

			if (_batchedValue.Length == 0)
			{
				_timer.Start();
			}
			else
			{
				_batchedValue.Append(_separator);
				_currentByteCount += SeparatorByteCount;
			}

			_batchedValue.Append(value);
			_currentByteCount += Encoding.GetByteCount(value);
			NumBatchedStrings++;

			if (!_debugAllowOverflowMaxByteCount)
			{
				// Confirms the incremental count matches a full re-encode; skipped in overflow
				// mode, where the limits no longer apply.
				GDbg.assert(Encoding.GetByteCount(_batchedValue.ToString()) == _currentByteCount);
			}
		}

		public bool ShouldSendBatch()
		{
			// Purely time-based: a batch at its byte limit is still held until the lifetime
			// elapses.
			return NumBatchedStrings > 0 && _timer.ElapsedMilliseconds >= _batchLifetimeMs;
		}

		public string RetrieveBatchedValue()
		{
			var s = _batchedValue.ToString();
			_batchedValue.Clear();
			_currentByteCount = 0;
			NumBatchedStrings = 0;
			_timer.Stop();
			_timer.Reset();
			return s;
		}

		public string[] SplitString(string value)
		{
			return value?.Split(_separator);
		}
		
		/// <summary>
		/// Enabling makes CanAddValue always pass and doubles the builder's max capacity, copying
		/// the current contents. The MaxCapacity check stops repeated doubling, and disabling keeps
		/// the larger builder.
		/// </summary>
		public void Debug_ToggleAllowOverflowMaxByteCount(bool enabled)
		{
			_debugAllowOverflowMaxByteCount = enabled;
			
			if (enabled && _batchedValue.MaxCapacity == _maxBytesCount)
			{
				var current = _batchedValue.ToString();
				var newCapacity = _maxBytesCount * 2;
				_batchedValue = new StringBuilder(newCapacity, newCapacity);
				_batchedValue.Append(current);
			}
		}
	}

	/// <summary>
	/// Keeps values separate, giving each one an id that AddValue returns and that its entry pairs
	/// with the text.
	/// </summary>
	public class ListStringBatching
	{
		public struct Entry
		{
			public uint Id;
			public string Text;
		}
		private readonly int _maxStringLength;
		private readonly int _maxTotalBytes;
		private readonly int _batchLifetimeMs;
		private readonly Encoding _encoding;
		
		private readonly List<Entry> _entries;
		private readonly List<string> _strings;
		private uint _nextRequestId;
		
		private int _totalStringLength;
		private int _totalBytes;
		private bool _debugAllowOverflowMaxByteCount;

		private readonly Stopwatch _timer = new Stopwatch();

		public int MsUntilBatchIsSent => Mathf.Max(_batchLifetimeMs - (int)_timer.ElapsedMilliseconds, 0);
		
		public ListStringBatching(int maxStringLength, int maxTotalBytes, int batchLifetimeMs = 200)
		{
			_maxStringLength = maxStringLength;
			_maxTotalBytes = maxTotalBytes;
			_batchLifetimeMs = batchLifetimeMs;
			_encoding = Encoding.UTF8;	// all batched string encodings must use the same schema.

			_entries = new List<Entry>(16);
			_strings = new List<string>(16);
		}
		
		/// <summary>
		/// Rejects a value that would push the total char length past _maxStringLength or the total
		/// UTF-8 bytes past _maxTotalBytes; no separators are counted.
		/// </summary>
		public bool CanAddValue(string value)
		{
			if (_debugAllowOverflowMaxByteCount)
			{
				return true;
			}

			var newCombinedLength = _totalStringLength + value.Length;
			if (newCombinedLength > _maxStringLength)
			{
				return false;
			}
			
			var newCombinedBytes = _totalBytes + _encoding.GetByteCount(value);
			return (newCombinedBytes <= _maxTotalBytes);
		}

		/// <summary>
		/// Doesn't enforce the limits itself, so callers check CanAddValue first.
		/// </summary>
		public uint AddValue(string value)
		{
			if (_entries.Count == 0)
			{
				_timer.Start();
			}

			_strings.Add(value);
			_totalStringLength += value.Length;
			_totalBytes += _encoding.GetByteCount(value);

			var entry = new Entry {Id = _nextRequestId, Text = value};
			_entries.Add(entry);
			
			// Ids rise by one per value and wrap from uint.MaxValue to 0. RetrieveValues doesn't
			// reset them, so ids stay distinct across batches until the wrap.
			if (_nextRequestId < uint.MaxValue)
			{
				_nextRequestId += 1;
			}
			else
			{
				_nextRequestId = 0;
			}

			return entry.Id;
		}

		public bool ShouldSendBatch()
		{
			return _entries.Count > 0 && _timer.ElapsedMilliseconds >= _batchLifetimeMs;
		}

		/// <summary>
		/// Hands out copies of both lists in insertion order, with stringsArray[i] equal to
		/// entriesArray[i].Text, then clears everything except the id counter.
		/// </summary>
		public void RetrieveValues(out Entry[] entriesArray, out string[] stringsArray)
		{
			entriesArray = _entries.ToArray();
			stringsArray = _strings.ToArray();
			_entries.Clear();
			_strings.Clear();
			_totalStringLength = 0;
			_totalBytes = 0;
			_timer.Stop();
			_timer.Reset();
		}
		
		public void Debug_ToggleAllowOverflowMaxByteCount(bool enabled)
		{
			_debugAllowOverflowMaxByteCount = enabled;
		}
	}

	/// <summary>
	/// Holds a single value: CanAddValue is true only while empty, ShouldSendBatch is true as soon
	/// as a value is held, and no byte limit or timer applies.
	/// </summary>
	public class DisabledStringBatching : IStringBatching
	{
		public Encoding Encoding { get; } = Encoding.UTF8;

		public char SeparatorChar => '\0'; // unused, since there's only 1 string ever in this impl
		public int SeparatorByteCount => 0; // unused, since there's only 1 string ever in this impl
		public int NumBatchedStrings => (_value == null) ? 0 : 1;
		public int RemainingBytes => 0;
		public int MsUntilBatchIsSent => int.MaxValue;

		private string _value;
		private readonly string[] _resultArray = new string[1];

		public bool CanAddValue(string value)
		{
			return (_value == null);
		}

		public void AddValue(string value)
		{
			_value = value;
		}

		public bool ShouldSendBatch()
		{
			return _value != null;
		}

		public string RetrieveBatchedValue()
		{
			var value = _value;
			_value = null;
			return value;
		}

		/// <summary>
		/// Returns the same one-element array on every call, so a later call overwrites an earlier
		/// result; callers copy it if they keep it.
		/// </summary>
		public string[] SplitString(string value)
		{
			_resultArray[0] = value;
			return _resultArray;
		}
		
		public void Debug_ToggleAllowOverflowMaxByteCount(bool enabled)
		{
			// no-op, don't ever allow batching in this scenario, ever
		}
	}
}
