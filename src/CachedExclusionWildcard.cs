using Lidgren.Core;

namespace Diffinity;

/// <summary>
/// One folder-diff exclusion pattern, as built by SettingsData.GetExcludedWildcards.
/// </summary>
public class CachedExclusionWildcard
{
	public bool IsTemporary { get; set; }
	public bool IsAbsolute { get; set; }
	public WildcardMatcher Matcher { get; set; }
}
