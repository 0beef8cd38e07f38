/*
 * Declares bit-flag options that combine by OR, so IncludeRemovals | ApplyToLeftSide gives 9.
 */
using System;

namespace Diffinity;

[Flags]
public enum TagChangesOptions
{
	None = 0,
	IncludeRemovals = 1,
	MatchIndentation = 2,
	ShrinkWrapEmptyLines = 4,
	ApplyToLeftSide = 8
}
