/*
 * Masks personal data in text with regexes. PiiPatternMatcher compiles its pattern once, and
 * TryReplacePii swaps matched text for a fixed replacement. WindowsPiiPatternProvider supplies the
 * Windows user-folder pattern through IPiiPatternProvider.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace FG.Common.Utils
{
	public class PiiPatternMatcher
	{
		public Regex Regex { get; }
		public string RegexPattern { get; }
		public string Identifier { get; }
		public string Replacement { get; }
		
		public PiiPatternMatcher(string regexPattern, string piiIdentifier, string replacement)
		{
			RegexPattern = regexPattern;
			Regex = new Regex(regexPattern);
			Identifier = piiIdentifier;
			Replacement = replacement;
		}

		public bool TryReplacePii(ref string text)
		{
			var match = Regex.Match(text);
			if (!match.Success)
			{
				return false;
			}
			
			// Replaces every occurrence of the first match's exact text; other matches with
			// different text stay unchanged.
			text = text.Replace(match.Value, Replacement);

			return true;
		}
	}
	
	public class WindowsPiiPatternProvider : IPiiPatternProvider
	{
		/// <summary>
		/// The lazy group stops at the first separator after the user folder: "C:\Users\name\file"
		/// becomes "C:/&lt;CURRENT_USER&gt;/file".
		/// </summary>
		public static PiiPatternMatcher UserNamePattern = new PiiPatternMatcher(@"(/|\\)Users(/|\\)(.*?)(/|\\)", "Windows User Name", "/<CURRENT_USER>/");

		private readonly PiiPatternMatcher[] _availablePatterns = {UserNamePattern};
		
		
		public IEnumerable<PiiPatternMatcher> GetPatterns()
		{
			return _availablePatterns;
		}
	}
}
