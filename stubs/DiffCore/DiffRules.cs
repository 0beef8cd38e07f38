// Stand-in for the diff engine's options (DiffCore), which is not served anywhere: only the
// members that SettingsData.UpdateDiffRules assigns. The engine itself is not written here.
using System;

namespace DiffCore
{
	[Flags]
	public enum DifferFeatures
	{
		NewEditCreationPostSliding = 1,
		PercentageDistancePenalty = 2,
		NodeSlidingAdjustment = 4,
		LineSplitterFixing = 8,
		NewEditCreation = 16
	}

	public enum InLineDiffMode
	{
		WhiteSpace
	}

	public enum LineDiffMode
	{
		Smart
	}

	public enum FolderDiffMethod
	{
		Balanced
	}

	/// <summary>
	/// The options that one diff run is made with.
	/// </summary>
	public class DiffRules
	{
		public bool IgnoreWhitespaceLengthChanges { get; set; }
		public bool CaseSensitive { get; set; }
		public bool IgnoreAddedBlankLines { get; set; }
		public string Delimiters { get; set; }
		public InLineDiffMode StringDiffMode { get; set; }
		public LineDiffMode LineDiffMode { get; set; }
		public bool UseThreading { get; set; }
		public bool TmpDevFlipFeature { get; set; }
		public bool DebugDiffing { get; set; }
		public bool LinesLCSDistanceHint { get; set; }
		public FolderDiffMethod FolderDiffMethod { get; set; }
		public int MaxLineByLineChangeComparisons { get; set; }
		public bool StringCharacterSliding { get; set; }
		public DifferFeatures Features { get; set; }
	}
}
