/*
 * Masks personal data in strings by passing each one through every registered pattern matcher in
 * turn, each working on the previous one's output. One shared instance is created lazily and loads
 * its matchers once, at construction, from a single Windows pattern provider.
 */
using System.Collections.Generic;

namespace FG.Common.Utils
{
	public class PiiObfuscator
	{
		private static PiiObfuscator _instance;

		private readonly List<PiiPatternMatcher> _registeredPatterns;

		public static PiiObfuscator Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PiiObfuscator();
				}
				return _instance;
			}
		}

		internal PiiObfuscator()
		{
			_registeredPatterns = new List<PiiPatternMatcher>();
			Initialize();
		}

		private void Initialize()
		{
			// Clearing first keeps a repeated call from adding the same patterns twice.
			_registeredPatterns.Clear();
			List<IPiiPatternProvider> patternProviders = GetPatternProviders();
			foreach (IPiiPatternProvider item in patternProviders)
			{
				_registeredPatterns.AddRange(item.GetPatterns());
			}
		}

		private List<IPiiPatternProvider> GetPatternProviders()
		{
			List<IPiiPatternProvider> providers = new List<IPiiPatternProvider>();
			providers.Add(new WindowsPiiPatternProvider());
			return providers;
		}

		public bool TryObfuscateString(string input, out string result)
		{
			// If no matchers are registered or none of them match, the input comes back unchanged
			// and the method returns false.
			result = input;
			bool anyReplaced = false;
			foreach (PiiPatternMatcher registeredPattern in _registeredPatterns)
			{
				// Using |= instead of || keeps every matcher running after an earlier one has
				// replaced something.
				anyReplaced |= registeredPattern.TryReplacePii(ref result);
			}
			return anyReplaced;
		}
	}
}
