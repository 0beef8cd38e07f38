// Stand-in for the utility library Lidgren.Core, which is not served anywhere: written from its
// callers in SettingsData. The matching itself is done by Regex.
using System;
using System.Text.RegularExpressions;

namespace Lidgren.Core
{
	/// <summary>
	/// Matches a whole input against a pattern where '*' is any run of characters and '?' any
	/// one character; every other character, '\' included, stands for itself.
	/// </summary>
	public class WildcardMatcher
	{
		private readonly Regex m_regex;

		public WildcardMatcher(string pattern, bool ignoreCase)
		{
			var expression = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + @"\z";
			var options = RegexOptions.Singleline | RegexOptions.CultureInvariant;
			if (ignoreCase)
				options |= RegexOptions.IgnoreCase;
			m_regex = new Regex(expression, options);
		}

		public bool Matches(ReadOnlySpan<char> input)
		{
			return m_regex.IsMatch(input);
		}
	}
}
