/*
 * Exercises SettingsData through explicit temporary files and in-memory streams, covering export
 * and import, line parsing, defaults, colour resets, cloning, change notifications, exclusion
 * wildcards, diff-rule mapping and the static parsing helpers. Each test builds its own
 * SettingsData, and the constructor and Dispose give each test instance a fresh temporary folder
 * that is removed afterwards. Two helpers carry most tests. Load feeds a string to PerformLoad as
 * a UTF-8 stream. RaisedNames records, in order, the PropertyChanged names that one action raises,
 * so tests can pin both which notifications fire and in what order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Diffinity;
using DiffCore;
using Xunit;

namespace Settings.Tests
{
	/// <summary>
	/// The jobs that work on explicit files and streams, away from the Exe and AppData locations.
	/// </summary>
	public class SettingsDataTests : IDisposable
	{
		/// <summary>
		/// The GUID suffix keeps each test instance's folder apart, so tests never see each other's
		/// exported files.
		/// </summary>
		private readonly string m_dir = Path.Combine(Path.GetTempPath(), "settings-data-tests-" + Guid.NewGuid().ToString("N"));

		public SettingsDataTests()
		{
			Directory.CreateDirectory(m_dir);
		}

		public void Dispose()
		{
			// The recursive delete removes every file the test wrote, including probe files
			// created by CanWriteToFile.
			Directory.Delete(m_dir, true);
		}

		private static bool Load(SettingsData settings, string text, out string error)
		{
			// Encodes the text as UTF-8, the default encoding of the StreamReader behind the line
			// reader, and disposes the stream once PerformLoad returns.
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
				return settings.PerformLoad(stream, out error);
		}

		private static List<string> RaisedNames(SettingsData settings, Action action)
		{
			var names = new List<string>();
			// The handler is attached before the action runs, so only the notifications raised by
			// that action are collected; it stays attached afterwards.
			settings.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
			action();
			return names;
		}

		/// <summary>
		/// AddExcludedFolderDiffPath with true fills the permanent list and with false the
		/// temporary one. A changed-only export writes just FontSize and bin\*, in that order,
		/// while a full export writes every setting at its current value; neither writes the
		/// temporary exclusions, which stay in memory.
		/// </summary>
		[Fact]
		public void Export_WritesChangedSettingsOnly_OrAll_ButNeverTemporaryExclusions()
		{
			var settings = new SettingsData();
			settings.FontSize = 12;
			settings.AddExcludedFolderDiffPath(@"bin\*", true);
			settings.AddExcludedFolderDiffPath(@"tmp\*", false);
			var changed = Path.Combine(m_dir, "changed.cfg");
			var all = Path.Combine(m_dir, "all.cfg");

			settings.Export(changed, false);
			settings.Export(all, true);

			Assert.Equal(new[] { "FontSize: 12", @"ExcludedFolderDiffPaths: bin\*" }, File.ReadAllLines(changed));
			var allLines = File.ReadAllLines(all);
			Assert.Contains("UseTabs: True", allLines);
			Assert.Contains("BackgroundColor: #FFFFFFFF", allLines);
			Assert.Contains("FolderDiffMethod: Balanced", allLines);
			Assert.DoesNotContain(allLines, line => line.StartsWith("TemporaryExcludedFolderDiffPaths"));
			Assert.Equal(new[] { @"tmp\*" }, settings.TemporaryExcludedFolderDiffPaths);
		}

		/// <summary>
		/// Exporting, importing into a fresh instance and exporting again must give identical text,
		/// so any setting that Export writes but Import cannot read back, or reads back
		/// differently, fails here. The value 1234.567f checks that a float keeps its exact value
		/// through text.
		/// </summary>
		[Fact]
		public void ExportAll_ThenImport_GivesBackEverySetting()
		{
			var settings = new SettingsData();
			settings.UseTabs = false;
			settings.TabSize = 8;
			settings.WindowWidth = 1234.567f;
			settings.Font = "Courier New";
			settings.TabHeaderStyle = SettingsData.HeaderStyle.PreferRightOnly;
			settings.FolderDiffMethod = (FolderDiffMethod)1;
			settings.TagChangesOptions = TagChangesOptions.IncludeRemovals | TagChangesOptions.ApplyToLeftSide;
			settings.ErrorColor = SettingsData.ParseColor("#7F123456");
			settings.RecentLeftPaths.Add(@"C:\left.txt");
			var first = Path.Combine(m_dir, "first.cfg");
			var second = Path.Combine(m_dir, "second.cfg");

			settings.Export(first, true);
			var imported = new SettingsData();
			imported.Import(first);
			imported.Export(second, true);

			Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
			Assert.Equal((FolderDiffMethod)1, imported.FolderDiffMethod);
			Assert.Equal(1234.567f, imported.WindowWidth);
		}

		/// <summary>
		/// Import merges: FontSize 12 is absent from the file and survives, TabSize is overwritten,
		/// and a list key appends b.txt after the existing a.txt instead of replacing the list.
		/// LoadInProgress must be false again afterwards.
		/// </summary>
		[Fact]
		public void Import_MergesIntoCurrentValues_AndListKeysAppend()
		{
			var settings = new SettingsData();
			settings.FontSize = 12;
			settings.RecentLeftPaths.Add("a.txt");
			var file = Path.Combine(m_dir, "import.cfg");
			File.WriteAllText(file, "TabSize: 8\nRecentLeftPaths: b.txt\n");

			settings.Import(file);

			Assert.Equal(12.0f, settings.FontSize);
			Assert.Equal(8, settings.TabSize);
			Assert.Equal(new[] { "a.txt", "b.txt" }, settings.RecentLeftPaths);
			Assert.False(settings.LoadInProgress);
		}

		[Fact]
		public void PerformLoad_SplitsAtTheFirstColon_TrimsAndSkipsWhatItCannotUse()
		{
			var settings = new SettingsData();

			// Each line is split at its first colon and both sides are trimmed, so the path keeps
			// its own colon and loses the spaces. Font with an empty value, the unknown key, the
			// empty key and the blank line are all skipped without error. usetabs sets UseTabs
			// although its case differs, and FontSize 2000 is stored as it is, unlike the setter,
			// which clamps to 999.
			var ok = Load(settings, "  RecentLeftPaths :  C:\\x\\a.txt  \r\nFont:\nNoSuchSetting: 1\n: 5\n   \nusetabs: 0\nFontSize: 2000\n", out string error);

			Assert.True(ok);
			Assert.Equal(string.Empty, error);
			Assert.Equal(new[] { @"C:\x\a.txt" }, settings.RecentLeftPaths);
			Assert.Equal("Consolas", settings.Font);
			Assert.False(settings.UseTabs);
			Assert.Equal(2000.0f, settings.FontSize);
		}

		[Fact]
		public void PerformLoad_StopsAtABadNumber_WithTheErrorText_AndRestoresTheCulture()
		{
			var settings = new SettingsData();
			var culture = CultureInfo.CurrentCulture;
			// Under de-DE the comma is the decimal separator, so reading 1.5 as 1.5 shows that
			// loading parses numbers independently of the culture.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				// Loading stops at the first bad value: TabSize and WindowWidth before it are
				// kept, Font after it is never applied, and the error text names the exception.
				var ok = Load(settings, "TabSize: 8\nWindowWidth: 1.5\nFontSize: abc\nFont: Arial\n", out string error);

				Assert.False(ok);
				Assert.Contains("FormatException", error);
				// The culture is checked inside the try, before the test restores it, so this
				// shows that PerformLoad itself put de-DE back.
				Assert.Equal("de-DE", CultureInfo.CurrentCulture.Name);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
			Assert.Equal(8, settings.TabSize);
			Assert.Equal(1.5f, settings.WindowWidth);
			Assert.Equal("Consolas", settings.Font);
		}

		[Fact]
		public void SetDefaults_RestoresTheInitialValues_AndDropsTheMatchers()
		{
			var settings = new SettingsData();
			settings.FontSize = 12;
			settings.BackgroundColor = Colors.Red;
			settings.ExcludedFolderDiffPaths.Add("*.obj");
			// The first call builds the wildcard list from the list just filled and caches it; the
			// empty result after SetDefaults shows that the cache was dropped, not reused.
			Assert.Single(settings.GetExcludedWildcards());

			settings.SetDefaults();

			Assert.Equal(10.0f, settings.FontSize);
			Assert.Equal(Colors.White, settings.BackgroundColor);
			Assert.Empty(settings.ExcludedFolderDiffPaths);
			Assert.Empty(settings.GetExcludedWildcards());
		}

		[Fact]
		public void ResetColorSettings_SetsTheStockColours_ThroughTheSetters()
		{
			var settings = new SettingsData();
			settings.BackgroundColor = Colors.Black;
			settings.SplitterColor = Colors.Red;

			// ResetColorSettings goes through the property setters, so changed colours raise
			// notifications; the absence of TextColor pins that the reset leaves it at the value
			// it already had. SplitterColor is set to whatever WindowBackgroundColor became.
			var names = RaisedNames(settings, settings.ResetColorSettings);

			Assert.Equal(Colors.White, settings.BackgroundColor);
			Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0x3D, 0x3D), settings.ErrorColor);
			Assert.Equal(SystemColors.HighlightColor, settings.SelectionColor);
			Assert.Equal(settings.WindowBackgroundColor, settings.SplitterColor);
			Assert.True(settings.OverrideDefaultWindowColor);
			Assert.Contains("BackgroundColor", names);
			Assert.Contains("ErrorColor", names);
			Assert.DoesNotContain("TextColor", names);
		}

		[Fact]
		public void Clone_CopiesEverySetting_IntoListsOfItsOwn()
		{
			var settings = new SettingsData();
			settings.FontSize = 12;
			settings.TextColor = Colors.Red;
			settings.CustomCommands.Add("notepad");

			// Clone copies the values and gives the clone its own lists, so adding calc to the
			// clone leaves the original with notepad only.
			var clone = settings.Clone();
			clone.CustomCommands.Add("calc");

			Assert.Equal(12.0f, clone.FontSize);
			Assert.Equal(Colors.Red, clone.TextColor);
			Assert.Equal(new[] { "notepad" }, settings.CustomCommands);
			Assert.Equal(new[] { "notepad", "calc" }, clone.CustomCommands);

			var commands = settings.CustomCommands;
			// CopyFrom keeps the target's existing list instance and refills it, so references
			// taken earlier, such as commands, see the copied contents.
			settings.CopyFrom(clone);
			Assert.Same(commands, settings.CustomCommands);
			Assert.Equal(new[] { "notepad", "calc" }, commands);
		}

		[Fact]
		public void Setters_RaisePropertyChanged_OnlyWhenTheValueChanges()
		{
			var settings = new SettingsData();

			var names = RaisedNames(settings, () =>
			{
				// TabSize raises once because the second assignment repeats the value, and
				// CaseSensitive raises nothing because true is already its default.
				settings.TabSize = 8;
				settings.TabSize = 8;
				settings.CaseSensitive = true;
				settings.Font = "Arial";
			});

			Assert.Equal(new[] { "TabSize", "Font" }, names);
		}

		[Fact]
		public void TriggerAllPropertyChanged_RaisesEveryPersistedProperty()
		{
			var settings = new SettingsData();
			var names = RaisedNames(settings, settings.TriggerAllPropertyChanged);

			var fields = typeof(SettingsData).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
				.Where(field => field.GetCustomAttribute<SettingAttribute>() != null)
				.ToList();
			Assert.NotEmpty(fields);
			foreach (var field in fields)
			{
				// Maps a field name to its property by dropping the two leading characters and
				// upper-casing the third, so a field m_tabSize maps to TabSize. Each persisted
				// field must have such a property, and that property must appear among the raised
				// names.
				var property = char.ToUpperInvariant(field.Name[2]) + field.Name.Substring(3);
				Assert.NotNull(typeof(SettingsData).GetProperty(property));
				Assert.Contains(property, names);
			}
		}

		[Fact]
		public void ExclusionText_IsSplitTrimmedAndUsesBackslashes_AndRefreshesTheMatchers()
		{
			var settings = new SettingsData();
			Assert.Empty(settings.GetExcludedWildcards());

			// The input is split on line breaks, each line is trimmed, empty lines are dropped and
			// / becomes \. The getter joins the stored entries with Environment.NewLine, and the
			// setter raises ExcludedFolderDiffPaths before FolderDiffExcludedWildcardAsText.
			var names = RaisedNames(settings, () => settings.FolderDiffExcludedWildcardAsText = " bin/*.obj \r\n\n(DIFFROOT)/obj\\?.txt\r\n");

			Assert.Equal(new[] { @"bin\*.obj", @"(DIFFROOT)\obj\?.txt" }, settings.ExcludedFolderDiffPaths);
			Assert.Equal("bin\\*.obj" + Environment.NewLine + "(DIFFROOT)\\obj\\?.txt", settings.FolderDiffExcludedWildcardAsText);
			Assert.Equal(new[] { "ExcludedFolderDiffPaths", "FolderDiffExcludedWildcardAsText" }, names);

			settings.FolderDiffTemporaryExcludedWildcardAsText = "*.tmp";
			var wildcards = settings.GetExcludedWildcards();
			// The two permanent patterns come first and the temporary *.tmp last. The plain
			// pattern reports IsAbsolute true. The (DIFFROOT) pattern reports false, and its
			// matcher is built from the text after the prefix, so it matches obj\a.txt but not the
			// prefixed path. Matching covers the whole input, so x.objs fails, and ? is exactly
			// one character, so ab fails.
			Assert.Equal(3, wildcards.Count);
			Assert.True(wildcards[0].IsAbsolute);
			Assert.False(wildcards[0].IsTemporary);
			Assert.True(wildcards[0].Matcher.Matches(@"bin\x.obj"));
			Assert.False(wildcards[0].Matcher.Matches(@"bin\x.objs"));
			Assert.False(wildcards[1].IsAbsolute);
			Assert.True(wildcards[1].Matcher.Matches(@"obj\a.txt"));
			Assert.False(wildcards[1].Matcher.Matches(@"obj\ab.txt"));
			Assert.False(wildcards[1].Matcher.Matches(@"(DIFFROOT)\obj\a.txt"));
			Assert.True(wildcards[2].IsTemporary);
			// Repeated calls with no change in between return the same cached list instance.
			Assert.Same(wildcards, settings.GetExcludedWildcards());
		}

		[Fact]
		public void AddExcludedFolderDiffPath_IgnoresDuplicates_FillsTheListInPlace_AndRebuildsTheMatchers()
		{
			var settings = new SettingsData();
			var permanent = settings.ExcludedFolderDiffPaths;
			Assert.Empty(settings.GetExcludedWildcards());

			var names = RaisedNames(settings, () =>
			{
				// The exact duplicate is ignored, while (DIFFROOT)\Bin goes to the temporary list.
				// The paths are added in place, so the list reference taken earlier stays valid.
				settings.AddExcludedFolderDiffPath(@"(DIFFROOT)\bin", true);
				settings.AddExcludedFolderDiffPath(@"(DIFFROOT)\bin", true);
				settings.AddExcludedFolderDiffPath(@"(DIFFROOT)\Bin", false);
			});

			Assert.Same(permanent, settings.ExcludedFolderDiffPaths);
			Assert.Equal(new[] { @"(DIFFROOT)\bin" }, permanent);
			Assert.Equal(new[] { @"(DIFFROOT)\Bin" }, settings.TemporaryExcludedFolderDiffPaths);
			// Pins the exact number of notifications the three calls raise, so adding or dropping
			// one in this path shows up here.
			Assert.Equal(9, names.Count);
			var wildcards = settings.GetExcludedWildcards();
			Assert.Equal(2, wildcards.Count);
			Assert.True(wildcards[1].IsTemporary);
			// The temporary matcher for Bin does not match bin, so these matchers do not ignore
			// case.
			Assert.False(wildcards[1].Matcher.Matches("bin"));
		}

		[Fact]
		public void RecentDiffPaths_AreStoredAsPairsSplitAtTheFirstBar()
		{
			var settings = new SettingsData();
			// Each pair is stored as left|right and read back split at the first bar, so a bar
			// inside the right path survives. An internal entry without a bar does not appear as a
			// pair, and assigning null empties the stored list.
			settings.RecentDiffPaths = new List<Tuple<string, string>> { Tuple.Create("a.txt", "b|c.txt") };
			settings.RecentDiffPathsInternal.Add("no bar");

			Assert.Equal(new[] { "a.txt|b|c.txt", "no bar" }, settings.RecentDiffPathsInternal);
			Assert.Equal(new[] { Tuple.Create("a.txt", "b|c.txt") }, settings.RecentDiffPaths);

			settings.RecentDiffPaths = null;
			Assert.Empty(settings.RecentDiffPathsInternal);
		}

		[Fact]
		public void UpdateDiffRules_CopiesTheDiffSettings_AndSetsOrClearsEachFeatureBit()
		{
			var settings = new SettingsData();
			settings.UseNodeSliding = false;
			settings.FixLineSplitters = false;
			settings.LinesSlidingDistanceHint = true;
			settings.MaxLineByLineChangeComparisons = 7;
			// The starting bits 4 | 8 | 64 give 76. UseNodeSliding false clears 4 and
			// FixLineSplitters false clears 8, the other three named features are set (1, 2, 16)
			// and the unnamed 64 is kept, giving 1 + 2 + 16 + 64 = 83.
			var rules = new DiffRules { Features = DifferFeatures.NodeSlidingAdjustment | DifferFeatures.LineSplitterFixing | (DifferFeatures)64 };

			settings.UpdateDiffRules(rules);

			Assert.Equal(DifferFeatures.NewEditCreationPostSliding | DifferFeatures.PercentageDistancePenalty | DifferFeatures.NewEditCreation | (DifferFeatures)64, rules.Features);
			Assert.True(rules.LinesLCSDistanceHint);
			Assert.Equal(7, rules.MaxLineByLineChangeComparisons);
			Assert.Equal(settings.Delimiters, rules.Delimiters);
			// A default SettingsData yields true for both CaseSensitive and
			// StringCharacterSliding.
			Assert.True(rules.CaseSensitive);
			Assert.True(rules.StringCharacterSliding);
		}

		[Fact]
		public void NeedReDiff_IsTrueOnlyWhenADiffSettingDiffers()
		{
			var settings = new SettingsData();
			var other = settings.Clone();
			// A FontSize difference alone needs no re-diff, while Delimiters and TabSize each
			// trigger one on their own.
			other.FontSize = 20;
			Assert.False(settings.NeedReDiff(other));

			other.Delimiters = ",.";
			Assert.True(settings.NeedReDiff(other));

			other.Delimiters = settings.Delimiters;
			other.TabSize = 2;
			Assert.True(settings.NeedReDiff(other));
		}

		[Fact]
		public void ParseColor_ReadsSixOrEightDigits_AfterBlanksAndHash()
		{
			// Six digits get alpha FF, and with eight digits alpha comes first; leading blanks and
			// the # are both optional.
			Assert.Equal(Color.FromArgb(0xFF, 0xC6, 0xDB, 0xB7), SettingsData.ParseColor("#C6DBB7"));
			Assert.Equal(Color.FromArgb(0x80, 0xFF, 0x00, 0x01), SettingsData.ParseColor("  #80FF0001"));
			Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0x3D, 0x3D), SettingsData.ParseColor("FFFF3D3D"));
		}

		[Fact]
		public void ParseColor_ThrowsOnEmptyOrNonHexText()
		{
			// Empty text and a lone # must throw, but no exception type is fixed for them; only
			// non-hex digits are pinned to FormatException.
			Assert.ThrowsAny<Exception>(() => SettingsData.ParseColor(""));
			Assert.ThrowsAny<Exception>(() => SettingsData.ParseColor("#"));
			Assert.Throws<FormatException>(() => SettingsData.ParseColor("#GG0000"));
		}

		[Fact]
		public void ParseBool_AcceptsOnlyOneTrueAndTrue()
		{
			// Only exact 1, true and True count as true; there is no trimming, so true with a
			// trailing space is false, and TRUE is false too.
			Assert.True(SettingsData.ParseBool("1"));
			Assert.True(SettingsData.ParseBool("true"));
			Assert.True(SettingsData.ParseBool("True"));
			foreach (var value in new[] { "0", "TRUE", "yes", "", "False", "true " })
				Assert.False(SettingsData.ParseBool(value));
		}

		[Fact]
		public void AddRecentColor_KeepsEachColourOnce()
		{
			// RecentColors is static and shared with every other test, so the check counts only
			// entries equal to this colour, not the list's size. Adding an equal colour built
			// separately must not create a second entry.
			var color = Color.FromArgb(0x12, 0x34, 0x56, 0x78);

			SettingsData.AddRecentColor(color);
			SettingsData.AddRecentColor(Color.FromArgb(0x12, 0x34, 0x56, 0x78));

			Assert.Single(SettingsData.RecentColors, color);
		}

		[Fact]
		public void SplitterWidthAndFontSize_AreClampedToOneTo999()
		{
			var settings = new SettingsData();

			// The setters clamp both values into 1 to 999. Assigning 2000 again while the stored
			// value is already 999 still raises one FontSize notification.
			settings.SplitterWidth = 0;
			settings.FontSize = 2000;
			var names = RaisedNames(settings, () => settings.FontSize = 2000);

			Assert.Equal(1.0f, settings.SplitterWidth);
			Assert.Equal(999.0f, settings.FontSize);
			Assert.Equal(new[] { "FontSize" }, names);
		}

		[Fact]
		public void CanWriteToFile_CreatesAMissingFile_AndFailsWhereNoneCanBe()
		{
			var file = Path.Combine(m_dir, "probe.cfg");

			// CanWriteToFile creates a missing file while probing, and returns false when the
			// folder does not exist.
			Assert.True(SettingsData.CanWriteToFile(file));
			Assert.True(File.Exists(file));
			Assert.False(SettingsData.CanWriteToFile(Path.Combine(m_dir, "missing", "probe.cfg")));
		}
	}
}
