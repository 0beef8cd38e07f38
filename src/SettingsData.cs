/*
 * Keeps the application's persistent preferences as private fields, each exposed through a public
 * property that raises PropertyChanged, and stores them as a text file of "Name: value" lines.
 * Load picks the settings file next to the executable or under the user's application data folder,
 * fills a fresh instance from it and retries briefly on I/O errors. Save and Export raise PreSave,
 * then write through InternalSave and PerformSave, which write a scalar only when it differs from
 * the static s_defaults instance unless a full export is asked for. LoadSetting dispatches each
 * name to its field through the key FNV1aLower returns, so a line missing from the file leaves the
 * field initializer's value in place. The diff options are also folded into a 64-bit hash for
 * NeedReDiff and copied onto a DiffRules object. Folder-diff exclusion patterns are turned into a
 * cached list of wildcard matchers that several members invalidate.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using DiffCore;
using Lidgren.Core;
using System.Linq;
using System.Windows.Media;
using System.Globalization;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Diffinity
{
	// NOTE: These settings must have their defaults set both here, and in CopyFrom.. because we don't write out default values
	// by design
	public class SettingsData : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Name of the settings file. GetSettingsFilePath joins it either to the Diffinity folder
		/// under the user's application data or to the executable's folder, so both locations use
		/// this one file name.
		/// </summary>
		private const string CFGNAME = "diffinity.cfg";

		/// <summary>
		/// Layout choice for tab headers, held by m_tabHeaderStyle. PerformSave writes the member
		/// name through ToString, and LoadSetting reads it back with Enum.TryParse, which is
		/// case-sensitive. The member names are therefore part of the file format: renaming one
		/// makes older files' value fail to parse, while reordering members does no harm.
		/// </summary>
		public enum HeaderStyle
		{
			LeftAndRight,
			LeftNewlineRight,
			PreferLeftOnly,
			PreferRightOnly,
		}

		/// <summary>
		/// Reaction to a file changing on disk, held by m_fileChangedOnDiskSetting. Like the other
		/// enums here it is persisted by member name, so renaming a member changes what older files
		/// can be read back as.
		/// </summary>
		public enum FileChangedOnDiskBehaviour
		{
			ShowPopUp,
			AlwaysReloadWhenFocused,
			AlwaysReload,
			NeverReload, // Even when the current file is overwritten by save as or regular save

		}

		/// <summary>
		/// Where custom commands appear in the context menu. The member name is written under the
		/// CustomCommandsLocation key and parsed back with Enum.TryParse.
		/// </summary>
		public enum CustomCommandsItemsLocation
		{
			Top,
			Bottom,
		}
	
		#region Settings
		/// <summary>
		/// The pattern used throughout this region pairs a private field with a public property, a
		/// line in PerformSave, a case in LoadSetting, a copy in CopyFrom and a name in
		/// TriggerAllPropertyChanged. Adding a setting means touching all of them. The field
		/// initializer acts as the default because s_defaults is built from the initializers, and
		/// PerformSave leaves out values equal to it.
		/// </summary>
		[Setting]
		[Category("Tabs")]
		[Description("NOTE: Don't read this setting directly, only read at startup (check TabControl == null instead)")] 
		private bool m_useTabs = true;

		/// <summary>
		/// Where settings are saved. After Load, the value read from the file is overwritten by the
		/// location Load chose, so the stored value has no effect on Load itself. Save passes it to
		/// GetSettingsFilePath to pick the target file.
		/// </summary>
		[Setting]
		[Browsable(false)]
		private SaveLocation m_location = SaveLocation.AppData;

		/// <summary>
		/// Written and read as a plain integer, using int.Parse with the invariant culture on load.
		/// Like other scalars, it is written only when it differs from the initializer's value.
		/// </summary>
		[Setting]
		[Browsable(false)]
		private int m_defaultEncoding = -1;

		/// <summary>
		/// Part of GetNeedRediffHash and copied to DiffRules.UseThreading by UpdateDiffRules, so
		/// changing it makes NeedReDiff report a difference between two instances.
		/// </summary>
		[Setting]
		[Category(" Diff engine")]
		private bool m_useThreading = true;

		[Setting]
		[Category("General settings")]
		private bool m_alwaysOnTop = false;

		/// <summary>
		/// When every property is exported, an empty string is written as a bare
		/// "LeftPathFromAppArgument: " line. PerformLoad skips that line because nothing follows
		/// the colon, so the empty initializer value remains, which gives the same result.
		/// </summary>
		[Setting]
		[Category("General settings")]
		[Description("Used when starting diffinity from the explorer context menu")]
		private string m_leftPathFromAppArgument = string.Empty;

		[Setting]
		[Category("General settings")]
		[Description("Used when starting diffinity from the explorer context menu")]
		private string m_rightPathFromAppArgument = string.Empty;

		[Setting]
		[Category("General settings")]
		private bool m_windowIsMaximized = false;

		[Setting]
		[Category("General settings")]
		private bool m_saveWindowSizeAndPosition = true;

		/// <summary>
		/// Window geometry is kept as floats. The setters store any value without a range check,
		/// and LoadSetting parses these with float.Parse under the invariant culture.
		/// </summary>
		[Setting]
		[Category("General settings")]
		private float m_windowPosLeft = 50.0f;

		[Setting]
		[Category("General settings")]
		private float m_windowPosTop = 50.0f;

		[Setting]
		[Category("General settings")]
		private float m_windowWidth = 1200.0f;

		[Setting]
		[Category("General settings")] 
		private float m_windowHeight = 800.0f;

		/// <summary>
		/// This field carries no Category. The SplitterWidth property clamps assignments to the
		/// range 1 to 999, but LoadSetting writes this field directly, so a value read from the
		/// file does not go through that clamp.
		/// </summary>
		[Setting]
		private float m_splitterWidth = 60.0f;

		[Setting]
		[Category("General settings")]
		private float m_splitterPosition = -1.0f;

		[Setting]
		[Category("General settings")]
		private bool m_showToolbar = true;

		[Setting]
		[Category("General settings")]
		private bool m_showStatusbar = true;

		[Setting]
		[Category("General settings")]
		private bool m_showViewPane = true;

		[Setting]
		[Category("General settings")]
		private bool m_toolbarOnMenuBar = false;

		[Setting]
		[Category("Text editor")]
		private bool m_showWhitespaceCharacters = false;

		[Setting]
		[Category("Text editor")]
		private bool m_showWhitespaceCharactersInDiffPane = true;

		[Setting]
		[Category("Text editor")]
		private bool m_insertSpacesInsteadOfTabs = false;

		[Setting]
		[Category("Text editor")]
		private bool m_fontIsBold = false;

		[Setting]
		[Category("Text editor")]
		private bool m_alwaysCycleToNextTab = false;

		/// <summary>
		/// Hashed in GetNeedRediffHash under its own name, and handed to DiffRules as
		/// LinesLCSDistanceHint, a differently named field on the rules object.
		/// </summary>
		[Setting]
		[Category(" Diff engine")]
		private bool m_linesSlidingDistanceHint = false;

		[Setting]
		[Category("General settings")]
		private bool m_toolbarTextLabels = true;

		[Setting]
		[Category("General settings")]
		private bool m_showFilesIdenticalDialog = true;

		/// <summary>
		/// Static and without [Setting], so PerformSave never writes it and LoadSetting never reads
		/// it. It lasts only for the running process and is shared by every instance, clones
		/// included.
		/// </summary>
		public static bool FileChangedDialogSuppressed { get; set; } = false;

		/// <summary>
		/// Process-lifetime static state like the property above. It starts at 0 on every run and
		/// is unaffected by Load, CopyFrom or SetDefaults.
		/// </summary>
		public static int LastViewedPreferencesPage { get; set; } = 0;

		/// <summary>
		/// The diff engine options from here through m_postCreateChangedEdits all feed
		/// GetNeedRediffHash. UpdateDiffRules copies some of them as plain values and turns others
		/// into DifferFeatures bits.
		/// </summary>
		[Setting]
		[Category(" Diff engine")]
		[Description("If this is checked, whitespace length changes are ignored")]
		private bool m_ignoreWhitespaceLengthChanges = false;

		[Setting]
		[Category(" Diff engine")]
		[Description("If this is checked, comparison is case sensitive")]
		private bool m_caseSensitive = true;

		[Setting]
		[Category(" Diff engine")]
		[Description("If this is checked, added empty lines, or lines consisting of only whitespace, are ignored")]
		private bool m_ignoreAddedBlankLines = false;

		[Setting]
		[Category(" Diff engine")]
		[Description("If this is checked, tries to slide edits to better match xml- and other types of nodes")]
		private bool m_useNodeSliding = true;

		/// <summary>
		/// An int with no range check in either its setter or LoadSetting. It is hashed for
		/// NeedReDiff and copied to DiffRules.MaxLineByLineChangeComparisons.
		/// </summary>
		[Setting]
		[Category(" Diff engine")]
		[Description("How many lines on one side maximum to do line-by-line change comparisons")]
		private int m_maxLineByLineChangeComparisons = 3; // diff-match-patch uses 5
		
		[Setting]
		[Category(" Diff engine")]
		[Description("If this is checked, tries to slide string edits to avoid cutting words")]
		private bool m_stringCharacterSliding = true;

		[Setting]
		[Category(" Diff engine")]
		[Description("If a OnlyInX has Y-index between two OnlyInY, slide it to bottom")]
		private bool m_fixLineSplitters = true;

		[Setting]
		[Category(" Diff engine")]
		[Description("If this is checked, combines differences into change edits")]
		private bool m_createChangedEdits = true;
		[Setting]
		[Category(" Diff engine")]
		[Description("If this is checked, combines differences into change edits POST sliding as well")]
		private bool m_postCreateChangedEdits = true;

		/// <summary>
		/// Each character of this literal is one delimiter; the escape sequences add a double quote
		/// and a backslash to the set. The setter and PerformSave compare it by string value, and
		/// GetNeedRediffHash hashes its characters as a span.
		/// </summary>
		[Setting]
		[Category(" Diff engine")]
		[Description("When tokenizing a string to ignore whitespace changes, these characters are used to delimit the string")]
		private string m_delimiters = ",.|;:!#\"()[]*{}/\\<>=+-";

		[Setting]
		[Category("General settings")]
		private bool m_useSyntaxColors = true;

		[Setting]
		[Category("General settings")]
		private bool m_notificationAnimation = true;

		[Setting]
		[Category("General settings")]
		[Description("Scroll both files with scroll wheel")]
		private bool m_lockScrolling = true;

		[Setting]
		[Category("General settings")]
		[Description("Syntax highlight inside changed edits")]
		private bool m_syntaxHighlightChangedEdits = true;

		[Setting]
		[Category("General settings")]
		[Description("Syntax highlight inside onlyInLeft/Right edits")]
		private bool m_syntaxHighlightOnlyInXEdits = true;

		[Setting]
		[Category("General settings")]
		[Description("Default syntax highlighter")]
		private string m_defaultSyntaxHighlighter = string.Empty;

		[Setting]
		[Category("General settings")]
		[Description("Thumbnail scroll on left")]
		private bool m_thumbScrollLeft = false;

		[Setting]
		[Category("General settings")]
		[Description("Thumbnail scroll width")]
		private int m_thumbScrollWidth = 100;

		[Setting]
		[Category("Colors")]
		[Description("Thumbnail text bg fade amount")]
		private float m_thumbnailBackgroundFade = 0.5f;

		[Setting]
		[Category("Colors")]
		[Description("Override default window color")]
		private bool m_overrideDefaultWindowColor = false;

		[Setting]
		[Category("General settings")]
		[Description("Group Adjacent Edits")]
		private bool m_groupAdjacentEdits = true;

		[Setting]
		[Category("Text editor")]
		[Description("Show left side line numbers")]
		private bool m_showLeftLineNumbers = true;

		[Setting]
		[Category("Text editor")]
		[Description("Show right side line numbers")]
		private bool m_showRightLineNumbers = true;

		[Setting]
		[Category("Text editor")]
		[Description("Show right side line numbers to the right")]
		private bool m_showRightLineNumbersToTheRight = true;

		[Setting]
		[Category("Text editor")]
		[Description("Align font with pixels")]
		private bool m_alignFontWithPixels = true;

		[Setting]
		[Category("General settings")]
		[Description("Max recent files")]
		private int m_recentFilesCount = 16;

		[Setting]
		[Category(" Diff engine")]
		[Description("No progress dialog")]
		private bool m_suppressProgressDialog = false;
		
		/// <summary>
		/// Hashed in GetNeedRediffHash but not copied by UpdateDiffRules. Changing the tab size
		/// alone therefore makes NeedReDiff return true.
		/// </summary>
		[Setting]
		[Category("Text editor")]
		private int m_tabSize = 4;

		[Setting]
		[Category("Text editor")]
		private string m_font = "Consolas";

		/// <summary>
		/// As with m_splitterWidth, the FontSize property clamps assignments to 1 to 999, but a
		/// value loaded from the file is stored here unclamped.
		/// </summary>
		[Setting]
		private float m_fontSize = 10.0f;

		/// <summary>
		/// Static zoom state that PerformSave does not persist, so it starts at 100 on each run.
		/// </summary>
		public static int TextZoomPercent { get; set; } = 100;

		[Setting]
		[Category("Text editor")]
		[Description("Highlight the line number for the line with the caret")]
		private bool m_highlightLineWithCaret = true;

		[Setting]
		[Category("Selection highlighting")]
		[Description("Show in thumbnail")]
		private bool m_selectionHighlightingInThumbnail = true;

		[Setting]
		[Category("Selection highlighting")]
		[Description("Show in text")]
		private bool m_selectionHighlightingInText = true;

		[Setting]
		[Category("Selection highlighting")]
		[Description("Separate left/right")]
		private bool m_selectionHighlightingSeparation = false;

		[Setting]
		[Category("Selection highlighting")]
		[Description("Ignore case")]
		private bool m_selectionHighlightingIgnoreCase = false;

		[Setting]
		[Category("Selection highlighting")]
		[Description("Whole word")]
		private bool m_selectionHighlightingWholeWord = false;

		[Setting]
		[Category("Selection highlighting")]
		[Description("Highlight on selection changed")]
		private bool m_selectionHighlightingOnSelectionChanged = false;

		[Setting]
		[Category("General settings")]
		[Description("File changed on disk behaviour")]
		private FileChangedOnDiskBehaviour m_fileChangedOnDiskSetting = FileChangedOnDiskBehaviour.ShowPopUp;

		[Setting]
		[Category("General settings")]
		[Description("File changed on disk tooltip has been shown")]
		private bool m_fileChangedOnDiskTooltipShown = false;

		/// <summary>
		/// GetNeedRediffHash hashes a byte cast of this enum, and UpdateDiffRules copies it to
		/// DiffRules.StringDiffMode. The file stores the member name.
		/// </summary>
		[Setting]
		[Category(" Diff engine")]
		[Description("How to delimit entries when doing in-line diff markers")]
		private InLineDiffMode m_stringDiffMode = InLineDiffMode.WhiteSpace;

		[Setting]
		[Category(" Diff engine")]
		[Description("How to make match edits per line")]
		private LineDiffMode m_lineDiffMode = LineDiffMode.Smart;

		[Setting]
		[Category(" Diff engine")]
		private bool m_usePercentageDistancePenalty = true;

		[Setting]
		[Category(" Diff engine")] 
		private bool m_tmpDevFlipFeature = false;

		[Setting]
		[Category(" Diff engine")] 
		private bool m_debugDiffing = false;

		[Setting]
		[Category("General settings")]
		[Description("Go to first diff on load")]
		private bool m_goToFirstDiffOnLoad = true;

		[Setting]
		[Category("Tabs")]
		[Description("Closing the last tab closes the app")]
		private bool m_closingLastTabCloseApp = true;

		[Setting]
		[Category("Tabs")]
		[Description("Max tab header width (characters)")]
		private int m_maxTabHeaderWidth = 100;

		[Setting]
		[Category("Tabs")]
		[Description("Closing the last tab closes the app")]
		private bool m_showDiffCountOnTabHeader = false;

		[Setting]
		[Category("Tabs")]
		private HeaderStyle m_tabHeaderStyle = HeaderStyle.LeftNewlineRight;

		[Setting]
		[Category("Tabs")]
		private bool m_tabIcons = true;

		[Setting]
		[Category("Folder diff")]
		[Description("FolderDiff - use ignore files")]
		private bool m_folderDiffUseIgnoreFiles = true;

		[Setting]
		[Category("Folder diff")]
		[Description("FolderDiff - show overwrite prompt on copy")]
		private bool m_folderDiffShowOverwritePrompt = true;

		[Setting]
		[Category("Folder diff")]
		[Description("FolderDiff - show prompt om delete")]
		private bool m_folderDiffShowDeletePrompt = true;

		[Setting]
		[Category("Folder diff")]
		private FolderDiffMethod m_folderDiffMethod = FolderDiffMethod.Balanced;

		/// <summary>
		/// Permanent exclusion patterns, one saved line per entry. CreateWildcardCacheFrom treats
		/// entries beginning with "(DIFFROOT)\" as relative to the diff root and every other entry
		/// as absolute.
		/// </summary>
		[Setting]
		[Category("Folder diff")]
		private List<string> m_excludedFolderDiffPaths = new List<string>();

		/// <summary>
		/// Session-only exclusion patterns. InternalSave swaps this list for an empty one while
		/// writing, so PerformSave emits none of them. LoadSetting would still append such lines if
		/// a file contained them.
		/// </summary>
		[Setting]
		private List<string> m_temporaryExcludedFolderDiffPaths = new List<string>();
		/// <summary>
		/// Lazily built matchers for both exclusion lists; null means the cache must be rebuilt.
		/// The text setters, AddExcludedFolderDiffPath, ClearCaches and SetDefaults set it to null.
		/// CopyFrom, LoadSetting, the list-typed properties and in-place edits of the lists leave
		/// it unchanged.
		/// </summary>
		private List<CachedExclusionWildcard> m_wildcardsCache = null;

		/// <summary>
		/// Builds the cache on the first call after it was cleared: permanent patterns first, then
		/// temporary ones, each flagged with IsTemporary. The same list object is returned until
		/// the cache is cleared again, so every caller shares it.
		/// </summary>
		public List<CachedExclusionWildcard> GetExcludedWildcards()
		{
			if (m_wildcardsCache == null)
			{
				m_wildcardsCache = new List<CachedExclusionWildcard>();
				CreateWildcardCacheFrom(m_excludedFolderDiffPaths, false);
				CreateWildcardCacheFrom(m_temporaryExcludedFolderDiffPaths, true);
			}
			return m_wildcardsCache;
		}

		/// <summary>
		/// Appends one matcher per pattern to m_wildcardsCache, so it expects that list to exist
		/// already; GetExcludedWildcards creates it first. Example: "(DIFFROOT)\obj\*" becomes a
		/// matcher over "obj\*" with IsAbsolute false, while "C:\tmp\*" is matched whole with
		/// IsAbsolute true.
		/// </summary>
		private void CreateWildcardCacheFrom(List<string> paths, bool isTemporary)
		{
			foreach (var path in paths)
			{
				var cachedWildcard = new CachedExclusionWildcard();
				cachedWildcard.IsTemporary = isTemporary;
				// The prefix test is case-sensitive and needs the backslash, so "(diffroot)\x"
				// counts as absolute. The text setters convert '/' to '\' before patterns reach
				// this test. Patterns added through AddExcludedFolderDiffPath or the list
				// properties are used exactly as given.
				if (path.StartsWith("(DIFFROOT)\\"))
				{
					cachedWildcard.IsAbsolute = false;
					cachedWildcard.Matcher = new WildcardMatcher(path.Substring("(DIFFROOT)\\".Length), false);
				}
				else
				{
					cachedWildcard.IsAbsolute = true;
					cachedWildcard.Matcher = new WildcardMatcher(path, false);
				}
				m_wildcardsCache.Add(cachedWildcard);
			}
		}

		/// <summary>
		/// Shows the temporary patterns as one block of text for editing, one pattern per line. The
		/// getter joins the list with Environment.NewLine, and the setter parses the text back into
		/// a new list.
		/// </summary>
		public string FolderDiffTemporaryExcludedWildcardAsText
		{
			get => string.Join(Environment.NewLine, m_temporaryExcludedFolderDiffPaths);
			set
			{
				// The capacity only sizes the new list; the number of parsed lines can exceed it.
				var wildWords = new List<string>(m_temporaryExcludedFolderDiffPaths.Count + 1);
				var tok = new Tokenizer<char>(value);
				while (true)
				{
					// Splits only on '\n'. An empty token is taken as the end of the text, which
					// ends the loop.
					var s = tok.NextSkipEmpty('\n');
					if (s.Length == 0)
						break;
					// Trim removes the '\r' left by "\r\n" line breaks, such as those the getter
					// joins with on Windows, along with surrounding spaces. A line of only
					// whitespace becomes empty and is skipped.
					s = s.Trim();
					if (s.Length > 0)
					{
						for (int i = 0; i < s.Length; ++i) // Use '\' as separator for folder paths on all platforms
						{
							if (s[i] == '/')
							{
								s = s.ToString().Replace('/', '\\');
								break;
							}
						}
						wildWords.Add(s.ToString());
					}
				}
				// The list is replaced rather than edited, so code still holding the old list
				// object sees none of the new patterns.
				m_temporaryExcludedFolderDiffPaths = wildWords;

				// Bust wildcard cache
				m_wildcardsCache = null;
				// Only this property's name is raised. Bindings to
				// TemporaryExcludedFolderDiffPaths get no notification from this setter.
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffTemporaryExcludedWildcardAsText"));
			}
		}

		/// <summary>
		/// Parses text into the permanent patterns the same way as the temporary text property
		/// above. Trace: "bin\r\n\r\n  obj/x  \r\n" yields the tokens "bin\r", "\r" and "  obj/x
		/// \r". They trim to "bin", an empty line that is skipped, and "obj/x", which becomes
		/// "obj\x". The new list is therefore ["bin", "obj\x"].
		/// </summary>
		public string FolderDiffExcludedWildcardAsText
		{
			get => string.Join(Environment.NewLine, m_excludedFolderDiffPaths);
			set
			{
				var wildWords = new List<string>(m_excludedFolderDiffPaths.Count + 1);
				var tok = new Tokenizer<char>(value);
				while (true)
				{
					var s = tok.NextSkipEmpty('\n');
					if (s.Length == 0)
						break;
					s = s.Trim();
					if (s.Length > 0)
					{
						for (int i = 0; i < s.Length; ++i) // Use '\' as separator for folder paths on all platforms
						{
							if (s[i] == '/')
							{
								s = s.ToString().Replace('/', '\\');
								break;
							}
						}
						wildWords.Add(s.ToString());
					}
				}
				m_excludedFolderDiffPaths = wildWords;

				// Bust wildcard cache
				m_wildcardsCache = null;
				// Raises both the list property's name and the text property's name, so views
				// bound to either one refresh.
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("ExcludedFolderDiffPaths"));
					PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffExcludedWildcardAsText"));
				}
			}
		}

		/// <summary>
		/// Adds one pattern to the permanent or temporary list and removes duplicates, using
		/// HashSet's default comparer, which is ordinal and case-sensitive. The list object is
		/// rebuilt in place, so anyone holding it sees the change, but set enumeration order is not
		/// guaranteed. Example: ["a","b","a"] plus "c" leaves a, b and c, in some order. newPath
		/// gets no slash conversion.
		/// </summary>
		public void AddExcludedFolderDiffPath(string newPath, bool permanent)
		{
			var pathList = permanent ? m_excludedFolderDiffPaths : m_temporaryExcludedFolderDiffPaths;
			var paths = new HashSet<string>(pathList);
			paths.Add(newPath);
			pathList.Clear();
			pathList.AddRange(paths);

			// Bust wildcard cache
			m_wildcardsCache = null;
			// All three names are raised whichever list changed, so bindings to both text forms
			// and to the permanent list refresh.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs("ExcludedFolderDiffPaths"));
				PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffExcludedWildcardAsText"));
				PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffTemporaryExcludedWildcardAsText"));
			}
		}

		[Setting]
		[Category("General settings")]
		[Description("Pressing escape will close active tab, if folder diff")]
		private bool m_escapeClosesFolderDiff = false;

		/// <summary>
		/// The sort and filter dialog options are persisted like the others but take no part in
		/// GetNeedRediffHash or UpdateDiffRules.
		/// </summary>
		[Setting]
		[Category("Sort/filter lines")]
		private bool m_sortLinesAlphabetically = true;

		[Setting]
		[Category("Sort/filter lines")]
		private bool m_sortLinesIgnoreCharacterCasing = true;

		[Setting]
		[Category("Sort/filter lines")]
		private bool m_sortLinesIgnoreWhitespace = false;

		[Setting]
		[Category("Sort/filter lines")]
		private bool m_sortLinesReverseSorting = false;

		[Setting]
		[Category("Sort/filter lines")]
		private bool m_sortLinesRemoveEmptyLines = false;

		[Setting]
		[Category("Sort/filter lines")]
		private bool m_sortLinesRemoveDuplicateLines = false;
		/// <summary>
		/// The sort dialog's filter state is static and not persisted, so it resets on each start.
		/// The two filter strings begin as null rather than empty, and the flags below begin false.
		/// </summary>
		public static string SortDlgFilterLinesContainingString { get; set; }
		public static string SortDlgFilterLinesNotContainingString { get; set; }
		public static bool SortDlgFilterLinesContainingStringCaseSensitive { get; set; } = false;
		public static bool SortDlgFilterLinesNotContainingStringCaseSensitive { get; set; } = false;
		public static bool DebugRenderLockedBlocks { get; set; }

		[Setting]
		[Category("General settings")]
		[Description("Pressing escape will close active tab, if document diff")]
		private bool m_escapeClosesDiffTab = true;

		[Setting]
		[Category("General settings")]
		[Description("Custom commands location in the context menu")]
		private CustomCommandsItemsLocation m_customCommandsLocation = CustomCommandsItemsLocation.Bottom;

		[Setting]
		private List<string> m_highlightingCache = new List<string>();

		/// <summary>
		/// The capacity of 20 only sizes the initial list. Nothing in this class caps the number of
		/// recent entries, and RecentFilesCount is only stored and reloaded here.
		/// </summary>
		[Setting]
		[Browsable(false)]
		private List<string> m_recentLeftPaths = new List<string>(20);

		[Setting]
		[Browsable(false)]
		private List<string> m_recentRightPaths = new List<string>(20);

		[Setting]
		[Browsable(false)]
		private List<string> m_recentLeftFolderPaths = new List<string>(20);

		[Setting]
		[Browsable(false)]
		private List<string> m_recentRightFolderPaths = new List<string>(20);

		/// <summary>
		/// Holds recent diff pairs as "left|right" strings, which is also how they are written to
		/// the file. RecentDiffPaths converts them to and from tuples.
		/// </summary>
		[Setting]
		private List<string> m_recentDiffPathsInternal = new List<string>();

		[Setting]
		private List<string> m_customSyntaxHighlightingBindings = new List<string>();
		/// <summary>
		/// Lets code that edits the bindings list in place raise the notification. The property
		/// setter skips the event unless a different list object is assigned.
		/// </summary>
		public void TriggerPropertyChangedForCustomSyntaxHighlightingBindings()
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs("CustomSyntaxHighlightingBindings"));
		}

		[Setting]
		private List<string> m_customCommands = new List<string>();
		/// <summary>
		/// Same purpose as the bindings trigger above, for the custom commands list that callers
		/// edit in place.
		/// </summary>
		public void TriggerPropertyChangedForCustomCommands()
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs("CustomCommands"));
		}

		/// <summary>
		/// Colour defaults are built with ParseColor from six-digit "#RRGGBB" text, which yields
		/// fully opaque colours. ResetColorSettings repeats most of these literals through the
		/// properties.
		/// </summary>
		[Setting]
		[Category("Colors")]
		private Color m_backgroundColor = ParseColor("#FFFFFF");

		[Setting]
		[Category("Colors")]
		private Color m_textColor = ParseColor("#000000");

		[Setting]
		[Category("Colors")]
		private Color m_whitespaceCharacterColor = ParseColor("#A7A7A7");

		[Setting]
		[Category("Colors")]
		[Description("What background line color to use for edits only present in the right side text")]
		private Color m_addLineColor = ParseColor("#C6DBB7");

		[Setting]
		[Category("Colors")]
		[Description("What background line color to use for edits only present in the left side text")]
		private Color m_removeLineColor = ParseColor("#F1BCB6");

		[Setting]
		[Category("Colors")]
		private Color m_changeLineColor = ParseColor("#DCE1ED");

		[Setting]
		[Category("Colors")]
		[Description("What background line color to use for edited, undiffed, text")]
		private Color m_editedLineColor = ParseColor("#89BDE0");

		[Setting]
		[Category("Colors")]
		[Description("What background line color to use for forced aligned blocks")]
		private Color m_forcedLineColor = ParseColor("#FF00FF");

		[Setting]
		[Category("Colors")]
		private Color m_changeCharacterColor = ParseColor("#95C4E3");

		/// <summary>
		/// Read from the system colours when the instance is built. s_defaults captures the value
		/// once per process, so PerformSave writes this colour only when it differs from the system
		/// value read at that time.
		/// </summary>
		[Setting]
		[Category("Colors")]
		private Color m_selectionColor = SystemColors.HighlightColor;

		[Setting]
		[Category("Colors")]
		private Color m_selectionForegroundColor = SystemColors.HighlightTextColor;

		[Setting]
		[Category("Colors")]
		private Color m_selectionHighlightColor = ParseColor("#FF79FF");

		[Setting]
		[Category("Colors")]
		private Color m_selectionHighlightForegroundColor = Colors.White;

		[Setting]
		[Category("Colors")]
		[Description("Selection highlighting in thumb")]
		private Color m_selectionHighlightColorInThumb = ParseColor("#E600E6");

		[Setting]
		[Category("Colors")]
		private Color m_errorColor = Colors.Red;

		[Setting]
		[Category("Colors")]
		private Color m_splitterColor = ParseColor("#E4E4E4");

		[Setting]
		[Category("Colors")]
		private Color m_selectedEditBorderColor = Colors.Black;

		[Setting]
		[Category("Colors")]
		private Color m_windowBackgroundColor = ParseColor("#E4E4E4");

		[Setting]
		[Category("Colors")]
		private Color m_windowTextColor = SystemColors.ControlTextColor;

		[Setting]
		[Category("Colors")]
		private Color m_hoveredTabColor = ParseColor("#CEE4EB");

		[Setting]
		[Category("Colors")]
		[Description("Thumbnail current view indicator")]
		private Color m_thumbViewIndicatorColor = ParseColor("#2233FF");

		[Setting]
		[Category("Colors")]
		private Color m_invalidPathBackgroundColor = ParseColor("#FF9D9D");

		[Setting]
		[Category("Colors")]
		private float m_thumbColorStrength = 1.2f;

		[Setting]
		[Category("Colors")]
		[Description("Max time to allow for auto-rediff on save")]
		private float m_autoRediffMinTime = 1.2f;

		/// <summary>
		/// Has no initializer, so it starts at its type's default value. It is written with
		/// ToString and read back with Enum.TryParse.
		/// </summary>
		[Setting]
		[Browsable(false)]
		private TagChangesOptions m_tagChangesOptions;

		/// <summary>
		/// Both tag strings start as null, so they equal s_defaults and stay out of the file until
		/// set. An empty string does not equal null, so it is written as a bare key line, which
		/// PerformLoad then skips.
		/// </summary>
		[Setting]
		[Browsable(false)]
		private string m_tagChangesLastStartTag;

		[Setting]
		[Browsable(false)]
		private string m_tagChangesLastEndTag;

		/// <summary>
		/// A static, unpersisted list of colours, shared by all instances for the process lifetime.
		/// </summary>
		public static List<Color> RecentColors = new List<Color>();

		/// <summary>
		/// Appends a colour unless an equal one is already present. Color.Equals compares colour
		/// values, so the same colour reached by two routes is stored once. The list keeps
		/// insertion order and has no size limit here.
		/// </summary>
		public static void AddRecentColor(Color color)
		{
			foreach (var recentColor in RecentColors)
			{
				if (recentColor.Equals(color))
					return;
			}
			RecentColors.Add(color);
		}
		#endregion

		#region Lazy properties
		[Category("General settings")]
		[DisplayName("Splitter width")]
		public float SplitterWidth
		{
			get
			{
				return m_splitterWidth;
			}
			set
			{
				if (m_splitterWidth == value)
					return;
				// The equality test uses the raw value and the clamp comes after it: setting 0.5
				// stores 1.0, and setting 1500 stores 999. Code that reads the property back after
				// setting it may therefore get a different number.
				m_splitterWidth = MathUtils.Clamp(value, 1.0f, 999.0f);
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SplitterWidth"));
			}
		}

		[Category("Text editor")]
		[DisplayName("Font size")]
		public float FontSize
		{
			get
			{
				return m_fontSize;
			}
			set
			{
				if (m_fontSize == value)
					return;
				// Same clamp to 1 to 999 as SplitterWidth. LoadSetting writes m_fontSize directly,
				// so only assignments through this property are limited.
				m_fontSize = MathUtils.Clamp(value, 1.0f, 999.0f);
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FontSize"));
			}
		}

		[Browsable(false)]
		[SuppressMessage("Design", "CA1002", Justification = "Module compatible")]
		[SuppressMessage("Usage", "CA2227", Justification = "Module compatible")]
		public List<Tuple<string, string>> RecentDiffPaths
		{
			get
			{
				// A fresh list of tuples is built on every get. Editing the returned list changes
				// nothing stored; assign a list back to persist changes.
				var recentDiffPaths = new List<Tuple<string, string>>(m_recentDiffPathsInternal.Count);
				foreach (var entry in m_recentDiffPathsInternal)
				{
					// Splits at the first '|': "a.txt|b.txt" gives ("a.txt", "b.txt"). An entry
					// with no '|' is left out of the result but stays in
					// m_recentDiffPathsInternal.
					var split = entry.IndexOf('|');
					if (split != -1)
					{
						var left = entry.Substring(0, split);
						var right = entry.Substring(split + 1);
						recentDiffPaths.Add(new Tuple<string, string>(left, right));
					}
				}
				return recentDiffPaths;
			}
			set
			{
				// The stored strings are cleared before the null check, so assigning null empties
				// the history. This setter raises no PropertyChanged.
				m_recentDiffPathsInternal.Clear();
				if (value == null)
					return;
				foreach (var path in value)
					m_recentDiffPathsInternal.Add(path.Item1 + "|" + path.Item2);
			}
		}

		[Category("Tabs")]
		[Description("NOTE: Don't read this setting directly, only read at startup (check TabControl == null instead)")]
		public bool UseTabs
		{
			get { return m_useTabs; }
			set
			{
				// Setters in this region share one pattern: an equal value returns without an
				// event, otherwise the field is stored and PropertyChanged is raised with the
				// property's name. Reference-type lists compare by identity, strings by value and
				// colours by their channels.
				if (m_useTabs == value)
					return;
				m_useTabs = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("UseTabs"));
			}
		}

		[Browsable(false)]
		public SaveLocation Location
		{
			get { return m_location; }
			set
			{
				// Save reads this value to choose its target file. Changing it does not move or
				// delete the file at the old location.
				if (m_location == value)
					return;
				m_location = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("Location"));
			}
		}

		[Browsable(false)]
		public int DefaultEncoding
		{
			get { return m_defaultEncoding; }
			set
			{
				if (m_defaultEncoding == value)
					return;
				m_defaultEncoding = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("DefaultEncoding"));
			}
		}

		[Category(" Diff engine")]
		public bool UseThreading
		{
			get { return m_useThreading; }
			set
			{
				if (m_useThreading == value)
					return;
				m_useThreading = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("UseThreading"));
			}
		}

		[Category("General settings")]
		public bool AlwaysOnTop
		{
			get { return m_alwaysOnTop; }
			set
			{
				if (m_alwaysOnTop == value)
					return;
				m_alwaysOnTop = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("AlwaysOnTop"));
			}
		}

		[Category("General settings")]
		[Description("Used when starting diffinity from the explorer context menu")]
		public string LeftPathFromAppArgument
		{
			get { return m_leftPathFromAppArgument; }
			set
			{
				if (m_leftPathFromAppArgument == value)
					return;
				m_leftPathFromAppArgument = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("LeftPathFromAppArgument"));
			}
		}

		[Category("General settings")]
		[Description("Used when starting diffinity from the explorer context menu")]
		public string RightPathFromAppArgument
		{
			get { return m_rightPathFromAppArgument; }
			set
			{
				if (m_rightPathFromAppArgument == value)
					return;
				m_rightPathFromAppArgument = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RightPathFromAppArgument"));
			}
		}

		[Category("General settings")]
		public bool WindowIsMaximized
		{
			get { return m_windowIsMaximized; }
			set
			{
				if (m_windowIsMaximized == value)
					return;
				m_windowIsMaximized = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WindowIsMaximized"));
			}
		}

		[Category("General settings")]
		public bool SaveWindowSizeAndPosition
		{
			get { return m_saveWindowSizeAndPosition; }
			set
			{
				if (m_saveWindowSizeAndPosition == value)
					return;
				m_saveWindowSizeAndPosition = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SaveWindowSizeAndPosition"));
			}
		}

		[Category("General settings")]
		public float WindowPosLeft
		{
			get { return m_windowPosLeft; }
			set
			{
				if (m_windowPosLeft == value)
					return;
				m_windowPosLeft = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WindowPosLeft"));
			}
		}

		[Category("General settings")]
		public float WindowPosTop
		{
			get { return m_windowPosTop; }
			set
			{
				if (m_windowPosTop == value)
					return;
				m_windowPosTop = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WindowPosTop"));
			}
		}

		[Category("General settings")]
		public float WindowWidth
		{
			get { return m_windowWidth; }
			set
			{
				if (m_windowWidth == value)
					return;
				m_windowWidth = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WindowWidth"));
			}
		}

		[Category("General settings")]
		public float WindowHeight
		{
			get { return m_windowHeight; }
			set
			{
				if (m_windowHeight == value)
					return;
				m_windowHeight = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WindowHeight"));
			}
		}

		[Category("General settings")]
		public float SplitterPosition
		{
			get { return m_splitterPosition; }
			set
			{
				if (m_splitterPosition == value)
					return;
				m_splitterPosition = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SplitterPosition"));
			}
		}

		[Category("General settings")]
		public bool ShowToolbar
		{
			get { return m_showToolbar; }
			set
			{
				if (m_showToolbar == value)
					return;
				m_showToolbar = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowToolbar"));
			}
		}

		[Category("General settings")]
		public bool ShowStatusbar
		{
			get { return m_showStatusbar; }
			set
			{
				if (m_showStatusbar == value)
					return;
				m_showStatusbar = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowStatusbar"));
			}
		}

		[Category("General settings")]
		public bool ShowViewPane
		{
			get { return m_showViewPane; }
			set
			{
				if (m_showViewPane == value)
					return;
				m_showViewPane = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowViewPane"));
			}
		}

		[Category("General settings")]
		public bool ToolbarOnMenuBar
		{
			get { return m_toolbarOnMenuBar; }
			set
			{
				if (m_toolbarOnMenuBar == value)
					return;
				m_toolbarOnMenuBar = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ToolbarOnMenuBar"));
			}
		}

		[Category("Text editor")]
		public bool ShowWhitespaceCharacters
		{
			get { return m_showWhitespaceCharacters; }
			set
			{
				if (m_showWhitespaceCharacters == value)
					return;
				m_showWhitespaceCharacters = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowWhitespaceCharacters"));
			}
		}

		[Category("Text editor")]
		public bool ShowWhitespaceCharactersInDiffPane
		{
			get { return m_showWhitespaceCharactersInDiffPane; }
			set
			{
				if (m_showWhitespaceCharactersInDiffPane == value)
					return;
				m_showWhitespaceCharactersInDiffPane = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowWhitespaceCharactersInDiffPane"));
			}
		}

		[Category("Text editor")]
		public bool InsertSpacesInsteadOfTabs
		{
			get { return m_insertSpacesInsteadOfTabs; }
			set
			{
				if (m_insertSpacesInsteadOfTabs == value)
					return;
				m_insertSpacesInsteadOfTabs = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("InsertSpacesInsteadOfTabs"));
			}
		}

		[Category("Text editor")]
		public bool FontIsBold
		{
			get { return m_fontIsBold; }
			set
			{
				if (m_fontIsBold == value)
					return;
				m_fontIsBold = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FontIsBold"));
			}
		}

		[Category("Text editor")]
		public bool AlwaysCycleToNextTab
		{
			get { return m_alwaysCycleToNextTab; }
			set
			{
				if (m_alwaysCycleToNextTab == value)
					return;
				m_alwaysCycleToNextTab = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("AlwaysCycleToNextTab"));
			}
		}

		[Category(" Diff engine")]
		public bool LinesSlidingDistanceHint
		{
			get { return m_linesSlidingDistanceHint; }
			set
			{
				if (m_linesSlidingDistanceHint == value)
					return;
				m_linesSlidingDistanceHint = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("LinesSlidingDistanceHint"));
			}
		}

		[Category("General settings")]
		public bool ToolbarTextLabels
		{
			get { return m_toolbarTextLabels; }
			set
			{
				if (m_toolbarTextLabels == value)
					return;
				m_toolbarTextLabels = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ToolbarTextLabels"));
			}
		}

		[Category("General settings")]
		public bool ShowFilesIdenticalDialog
		{
			get { return m_showFilesIdenticalDialog; }
			set
			{
				if (m_showFilesIdenticalDialog == value)
					return;
				m_showFilesIdenticalDialog = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowFilesIdenticalDialog"));
			}
		}

		[Category(" Diff engine")]
		[Description("If this is checked, whitespace length changes are ignored")]
		public bool IgnoreWhitespaceLengthChanges
		{
			get { return m_ignoreWhitespaceLengthChanges; }
			set
			{
				if (m_ignoreWhitespaceLengthChanges == value)
					return;
				m_ignoreWhitespaceLengthChanges = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("IgnoreWhitespaceLengthChanges"));
			}
		}

		[Category(" Diff engine")]
		[Description("If this is checked, comparison is case sensitive")]
		public bool CaseSensitive
		{
			get { return m_caseSensitive; }
			set
			{
				if (m_caseSensitive == value)
					return;
				m_caseSensitive = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("CaseSensitive"));
			}
		}

		[Category(" Diff engine")]
		[Description("If this is checked, added empty lines, or lines consisting of only whitespace, are ignored")]
		public bool IgnoreAddedBlankLines
		{
			get { return m_ignoreAddedBlankLines; }
			set
			{
				if (m_ignoreAddedBlankLines == value)
					return;
				m_ignoreAddedBlankLines = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("IgnoreAddedBlankLines"));
			}
		}

		[Category(" Diff engine")]
		[Description("If this is checked, tries to slide edits to better match xml- and other types of nodes")]
		public bool UseNodeSliding
		{
			get { return m_useNodeSliding; }
			set
			{
				if (m_useNodeSliding == value)
					return;
				m_useNodeSliding = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("UseNodeSliding"));
			}
		}

		[Category(" Diff engine")]
		[Description("How many lines on one side maximum to do line-by-line change comparisons")]
		public int MaxLineByLineChangeComparisons
		{
			get { return m_maxLineByLineChangeComparisons; }
			set
			{
				// Unlike SplitterWidth and FontSize, this setter stores any integer, including
				// zero or negative values.
				if (m_maxLineByLineChangeComparisons == value)
					return;
				m_maxLineByLineChangeComparisons = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("MaxLineByLineChangeComparisons"));
			}
		}

		[Category(" Diff engine")]
		[Description("If this is checked, tries to slide string edits to avoid cutting words")]
		public bool StringCharacterSliding
		{
			get { return m_stringCharacterSliding; }
			set
			{
				if (m_stringCharacterSliding == value)
					return;
				m_stringCharacterSliding = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("StringCharacterSliding"));
			}
		}

		[Category(" Diff engine")]
		[Description("If a OnlyInX has Y-index between two OnlyInY, slide it to bottom")]
		public bool FixLineSplitters
		{
			get { return m_fixLineSplitters; }
			set
			{
				if (m_fixLineSplitters == value)
					return;
				m_fixLineSplitters = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FixLineSplitters"));
			}
		}

		[Category(" Diff engine")]
		[Description("If this is checked, combines differences into change edits")]
		public bool CreateChangedEdits
		{
			get { return m_createChangedEdits; }
			set
			{
				if (m_createChangedEdits == value)
					return;
				m_createChangedEdits = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("CreateChangedEdits"));
			}
		}

		[Category(" Diff engine")]
		[Description("If this is checked, combines differences into change edits POST sliding as well")]
		public bool PostCreateChangedEdits
		{
			get { return m_postCreateChangedEdits; }
			set
			{
				if (m_postCreateChangedEdits == value)
					return;
				m_postCreateChangedEdits = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("PostCreateChangedEdits"));
			}
		}

		[Category(" Diff engine")]
		[Description("When tokenizing a string to ignore whitespace changes, these characters are used to delimit the string")]
		public string Delimiters
		{
			get { return m_delimiters; }
			set
			{
				// The comparison is by string value, so assigning an equal but separately built
				// string raises no event. A changed value alters GetNeedRediffHash.
				if (m_delimiters == value)
					return;
				m_delimiters = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("Delimiters"));
			}
		}

		[Category("General settings")]
		public bool UseSyntaxColors
		{
			get { return m_useSyntaxColors; }
			set
			{
				if (m_useSyntaxColors == value)
					return;
				m_useSyntaxColors = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("UseSyntaxColors"));
			}
		}

		[Category("General settings")]
		public bool NotificationAnimation
		{
			get { return m_notificationAnimation; }
			set
			{
				if (m_notificationAnimation == value)
					return;
				m_notificationAnimation = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("NotificationAnimation"));
			}
		}

		[Category("General settings")]
		[Description("Scroll both files with scroll wheel")]
		public bool LockScrolling
		{
			get { return m_lockScrolling; }
			set
			{
				if (m_lockScrolling == value)
					return;
				m_lockScrolling = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("LockScrolling"));
			}
		}

		[Category("General settings")]
		[Description("Syntax highlight inside changed edits")]
		public bool SyntaxHighlightChangedEdits
		{
			get { return m_syntaxHighlightChangedEdits; }
			set
			{
				if (m_syntaxHighlightChangedEdits == value)
					return;
				m_syntaxHighlightChangedEdits = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SyntaxHighlightChangedEdits"));
			}
		}

		[Category("General settings")]
		[Description("Syntax highlight inside onlyInLeft/Right edits")]
		public bool SyntaxHighlightOnlyInXEdits
		{
			get { return m_syntaxHighlightOnlyInXEdits; }
			set
			{
				if (m_syntaxHighlightOnlyInXEdits == value)
					return;
				m_syntaxHighlightOnlyInXEdits = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SyntaxHighlightOnlyInXEdits"));
			}
		}

		[Category("General settings")]
		[Description("Default syntax highlighter")]
		public string DefaultSyntaxHighlighter
		{
			get { return m_defaultSyntaxHighlighter; }
			set
			{
				if (m_defaultSyntaxHighlighter == value)
					return;
				m_defaultSyntaxHighlighter = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("DefaultSyntaxHighlighter"));
			}
		}

		[Category("General settings")]
		[Description("Thumbnail scroll on left")]
		public bool ThumbScrollLeft
		{
			get { return m_thumbScrollLeft; }
			set
			{
				if (m_thumbScrollLeft == value)
					return;
				m_thumbScrollLeft = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ThumbScrollLeft"));
			}
		}

		[Category("General settings")]
		[Description("Thumbnail scroll width")]
		public int ThumbScrollWidth
		{
			get { return m_thumbScrollWidth; }
			set
			{
				if (m_thumbScrollWidth == value)
					return;
				m_thumbScrollWidth = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ThumbScrollWidth"));
			}
		}

		[Category("Colors")]
		[Description("Thumbnail text bg fade amount")]
		public float ThumbnailBackgroundFade
		{
			get { return m_thumbnailBackgroundFade; }
			set
			{
				if (m_thumbnailBackgroundFade == value)
					return;
				m_thumbnailBackgroundFade = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ThumbnailBackgroundFade"));
			}
		}

		[Category("Colors")]
		[Description("Override default window color")]
		public bool OverrideDefaultWindowColor
		{
			get { return m_overrideDefaultWindowColor; }
			set
			{
				if (m_overrideDefaultWindowColor == value)
					return;
				m_overrideDefaultWindowColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("OverrideDefaultWindowColor"));
			}
		}

		[Category("General settings")]
		[Description("Group Adjacent Edits")]
		public bool GroupAdjacentEdits
		{
			get { return m_groupAdjacentEdits; }
			set
			{
				if (m_groupAdjacentEdits == value)
					return;
				m_groupAdjacentEdits = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("GroupAdjacentEdits"));
			}
		}

		[Category("Text editor")]
		[Description("Show left side line numbers")]
		public bool ShowLeftLineNumbers
		{
			get { return m_showLeftLineNumbers; }
			set
			{
				if (m_showLeftLineNumbers == value)
					return;
				m_showLeftLineNumbers = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowLeftLineNumbers"));
			}
		}

		[Category("Text editor")]
		[Description("Show right side line numbers")]
		public bool ShowRightLineNumbers
		{
			get { return m_showRightLineNumbers; }
			set
			{
				if (m_showRightLineNumbers == value)
					return;
				m_showRightLineNumbers = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowRightLineNumbers"));
			}
		}

		[Category("Text editor")]
		[Description("Show right side line numbers to the right")]
		public bool ShowRightLineNumbersToTheRight
		{
			get { return m_showRightLineNumbersToTheRight; }
			set
			{
				if (m_showRightLineNumbersToTheRight == value)
					return;
				m_showRightLineNumbersToTheRight = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowRightLineNumbersToTheRight"));
			}
		}

		[Category("Text editor")]
		[Description("Align font with pixels")]
		public bool AlignFontWithPixels
		{
			get { return m_alignFontWithPixels; }
			set
			{
				if (m_alignFontWithPixels == value)
					return;
				m_alignFontWithPixels = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("AlignFontWithPixels"));
			}
		}

		[Category("General settings")]
		[Description("Max recent files")]
		public int RecentFilesCount
		{
			get { return m_recentFilesCount; }
			set
			{
				if (m_recentFilesCount == value)
					return;
				m_recentFilesCount = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RecentFilesCount"));
			}
		}

		[Category(" Diff engine")]
		[Description("No progress dialog")]
		public bool SuppressProgressDialog
		{
			get { return m_suppressProgressDialog; }
			set
			{
				if (m_suppressProgressDialog == value)
					return;
				m_suppressProgressDialog = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SuppressProgressDialog"));
			}
		}

		[Category("Text editor")]
		public int TabSize
		{
			get { return m_tabSize; }
			set
			{
				if (m_tabSize == value)
					return;
				m_tabSize = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TabSize"));
			}
		}

		[Category("Text editor")]
		public string Font
		{
			// The font name is written raw after "Font: ". PerformLoad trims the value and skips
			// the line if nothing follows the colon, so an empty font name reloads as "Consolas".
			get { return m_font; }
			set
			{
				if (m_font == value)
					return;
				m_font = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("Font"));
			}
		}

		[Category("Text editor")]
		[Description("Highlight the line number for the line with the caret")]
		public bool HighlightLineWithCaret
		{
			get { return m_highlightLineWithCaret; }
			set
			{
				if (m_highlightLineWithCaret == value)
					return;
				m_highlightLineWithCaret = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("HighlightLineWithCaret"));
			}
		}

		[Category("Selection highlighting")]
		[Description("Show in thumbnail")]
		public bool SelectionHighlightingInThumbnail
		{
			get { return m_selectionHighlightingInThumbnail; }
			set
			{
				if (m_selectionHighlightingInThumbnail == value)
					return;
				m_selectionHighlightingInThumbnail = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingInThumbnail"));
			}
		}

		[Category("Selection highlighting")]
		[Description("Show in text")]
		public bool SelectionHighlightingInText
		{
			get { return m_selectionHighlightingInText; }
			set
			{
				if (m_selectionHighlightingInText == value)
					return;
				m_selectionHighlightingInText = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingInText"));
			}
		}

		[Category("Selection highlighting")]
		[Description("Separate left/right")]
		public bool SelectionHighlightingSeparation
		{
			get { return m_selectionHighlightingSeparation; }
			set
			{
				if (m_selectionHighlightingSeparation == value)
					return;
				m_selectionHighlightingSeparation = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingSeparation"));
			}
		}

		[Category("Selection highlighting")]
		[Description("Ignore case")]
		public bool SelectionHighlightingIgnoreCase
		{
			get { return m_selectionHighlightingIgnoreCase; }
			set
			{
				if (m_selectionHighlightingIgnoreCase == value)
					return;
				m_selectionHighlightingIgnoreCase = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingIgnoreCase"));
			}
		}

		[Category("Selection highlighting")]
		[Description("Whole word")]
		public bool SelectionHighlightingWholeWord
		{
			get { return m_selectionHighlightingWholeWord; }
			set
			{
				if (m_selectionHighlightingWholeWord == value)
					return;
				m_selectionHighlightingWholeWord = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingWholeWord"));
			}
		}

		[Category("Selection highlighting")]
		[Description("Highlight on selection changed")]
		public bool SelectionHighlightingOnSelectionChanged
		{
			get { return m_selectionHighlightingOnSelectionChanged; }
			set
			{
				if (m_selectionHighlightingOnSelectionChanged == value)
					return;
				m_selectionHighlightingOnSelectionChanged = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingOnSelectionChanged"));
			}
		}

		[Category("General settings")]
		[Description("File changed on disk behaviour")]
		public FileChangedOnDiskBehaviour FileChangedOnDiskSetting
		{
			get { return m_fileChangedOnDiskSetting; }
			set
			{
				if (m_fileChangedOnDiskSetting == value)
					return;
				m_fileChangedOnDiskSetting = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FileChangedOnDiskSetting"));
			}
		}

		[Category("General settings")]
		[Description("File changed on disk tooltip has been shown")]
		public bool FileChangedOnDiskTooltipShown
		{
			get { return m_fileChangedOnDiskTooltipShown; }
			set
			{
				if (m_fileChangedOnDiskTooltipShown == value)
					return;
				m_fileChangedOnDiskTooltipShown = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FileChangedOnDiskTooltipShown"));
			}
		}

		[Category(" Diff engine")]
		[Description("How to delimit entries when doing in-line diff markers")]
		public InLineDiffMode StringDiffMode
		{
			get { return m_stringDiffMode; }
			set
			{
				if (m_stringDiffMode == value)
					return;
				m_stringDiffMode = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("StringDiffMode"));
			}
		}

		[Category(" Diff engine")]
		[Description("How to make match edits per line")]
		public LineDiffMode LineDiffMode
		{
			get { return m_lineDiffMode; }
			set
			{
				if (m_lineDiffMode == value)
					return;
				m_lineDiffMode = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("LineDiffMode"));
			}
		}

		[Category(" Diff engine")]
		public bool UsePercentageDistancePenalty
		{
			get { return m_usePercentageDistancePenalty; }
			set
			{
				if (m_usePercentageDistancePenalty == value)
					return;
				m_usePercentageDistancePenalty = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("UsePercentageDistancePenalty"));
			}
		}

		[Category(" Diff engine")]
		public bool TmpDevFlipFeature
		{
			get { return m_tmpDevFlipFeature; }
			set
			{
				if (m_tmpDevFlipFeature == value)
					return;
				m_tmpDevFlipFeature = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TmpDevFlipFeature"));
			}
		}

		[Category(" Diff engine")]
		public bool DebugDiffing
		{
			get { return m_debugDiffing; }
			set
			{
				if (m_debugDiffing == value)
					return;
				m_debugDiffing = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("DebugDiffing"));
			}
		}

		[Category("General settings")]
		[Description("Go to first diff on load")]
		public bool GoToFirstDiffOnLoad
		{
			get { return m_goToFirstDiffOnLoad; }
			set
			{
				if (m_goToFirstDiffOnLoad == value)
					return;
				m_goToFirstDiffOnLoad = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("GoToFirstDiffOnLoad"));
			}
		}

		[Category("Tabs")]
		[Description("Closing the last tab closes the app")]
		public bool ClosingLastTabCloseApp
		{
			get { return m_closingLastTabCloseApp; }
			set
			{
				if (m_closingLastTabCloseApp == value)
					return;
				m_closingLastTabCloseApp = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ClosingLastTabCloseApp"));
			}
		}

		[Category("Tabs")]
		[Description("Max tab header width (characters)")]
		public int MaxTabHeaderWidth
		{
			get { return m_maxTabHeaderWidth; }
			set
			{
				if (m_maxTabHeaderWidth == value)
					return;
				m_maxTabHeaderWidth = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("MaxTabHeaderWidth"));
			}
		}

		[Category("Tabs")]
		[Description("Closing the last tab closes the app")]
		public bool ShowDiffCountOnTabHeader
		{
			get { return m_showDiffCountOnTabHeader; }
			set
			{
				if (m_showDiffCountOnTabHeader == value)
					return;
				m_showDiffCountOnTabHeader = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ShowDiffCountOnTabHeader"));
			}
		}

		[Category("Tabs")]
		public HeaderStyle TabHeaderStyle
		{
			get { return m_tabHeaderStyle; }
			set
			{
				if (m_tabHeaderStyle == value)
					return;
				m_tabHeaderStyle = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TabHeaderStyle"));
			}
		}

		[Category("Tabs")]
		public bool TabIcons
		{
			get { return m_tabIcons; }
			set
			{
				if (m_tabIcons == value)
					return;
				m_tabIcons = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TabIcons"));
			}
		}

		[Category("Folder diff")]
		[Description("FolderDiff - use ignore files")]
		public bool FolderDiffUseIgnoreFiles
		{
			get { return m_folderDiffUseIgnoreFiles; }
			set
			{
				if (m_folderDiffUseIgnoreFiles == value)
					return;
				m_folderDiffUseIgnoreFiles = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffUseIgnoreFiles"));
			}
		}

		[Category("Folder diff")]
		[Description("FolderDiff - show overwrite prompt on copy")]
		public bool FolderDiffShowOverwritePrompt
		{
			get { return m_folderDiffShowOverwritePrompt; }
			set
			{
				if (m_folderDiffShowOverwritePrompt == value)
					return;
				m_folderDiffShowOverwritePrompt = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffShowOverwritePrompt"));
			}
		}

		[Category("Folder diff")]
		[Description("FolderDiff - show prompt om delete")]
		public bool FolderDiffShowDeletePrompt
		{
			get { return m_folderDiffShowDeletePrompt; }
			set
			{
				if (m_folderDiffShowDeletePrompt == value)
					return;
				m_folderDiffShowDeletePrompt = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffShowDeletePrompt"));
			}
		}

		/// <summary>
		/// UpdateDiffRules copies this value to DiffRules.FolderDiffMethod, but GetNeedRediffHash
		/// does not include it, so changing it alone does not make NeedReDiff true.
		/// </summary>
		[Category("Folder diff")]
		public FolderDiffMethod FolderDiffMethod
		{
			get { return m_folderDiffMethod; }
			set
			{
				if (m_folderDiffMethod == value)
					return;
				m_folderDiffMethod = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffMethod"));
			}
		}

		[Category("Folder diff")]
		public List<string> ExcludedFolderDiffPaths
		{
			get { return m_excludedFolderDiffPaths; }
			set
			{
				// Lists are compared by reference. Handing back the same list object after editing
				// it in place returns early with no event, and this setter does not clear the
				// wildcard cache; call ClearCaches for new patterns to take effect.
				if (m_excludedFolderDiffPaths == value)
					return;
				m_excludedFolderDiffPaths = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ExcludedFolderDiffPaths"));
			}
		}

		/// <summary>
		/// Same reference-based setter as the permanent list. InternalSave temporarily replaces the
		/// field behind this property during every save and restores it afterwards.
		/// </summary>
		public List<string> TemporaryExcludedFolderDiffPaths
		{
			get { return m_temporaryExcludedFolderDiffPaths; }
			set
			{
				if (m_temporaryExcludedFolderDiffPaths == value)
					return;
				m_temporaryExcludedFolderDiffPaths = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TemporaryExcludedFolderDiffPaths"));
			}
		}

		[Category("Sort/filter lines")]
		public bool SortLinesAlphabetically
		{
			get { return m_sortLinesAlphabetically; }
			set
			{
				if (m_sortLinesAlphabetically == value)
					return;
				m_sortLinesAlphabetically = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SortLinesAlphabetically"));
			}
		}

		[Category("Sort/filter lines")]
		public bool SortLinesIgnoreCharacterCasing
		{
			get { return m_sortLinesIgnoreCharacterCasing; }
			set
			{
				if (m_sortLinesIgnoreCharacterCasing == value)
					return;
				m_sortLinesIgnoreCharacterCasing = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SortLinesIgnoreCharacterCasing"));
			}
		}

		[Category("Sort/filter lines")]
		public bool SortLinesIgnoreWhitespace
		{
			get { return m_sortLinesIgnoreWhitespace; }
			set
			{
				if (m_sortLinesIgnoreWhitespace == value)
					return;
				m_sortLinesIgnoreWhitespace = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SortLinesIgnoreWhitespace"));
			}
		}

		[Category("Sort/filter lines")]
		public bool SortLinesReverseSorting
		{
			get { return m_sortLinesReverseSorting; }
			set
			{
				if (m_sortLinesReverseSorting == value)
					return;
				m_sortLinesReverseSorting = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SortLinesReverseSorting"));
			}
		}

		[Category("Sort/filter lines")]
		public bool SortLinesRemoveEmptyLines
		{
			get { return m_sortLinesRemoveEmptyLines; }
			set
			{
				if (m_sortLinesRemoveEmptyLines == value)
					return;
				m_sortLinesRemoveEmptyLines = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SortLinesRemoveEmptyLines"));
			}
		}

		[Category("Sort/filter lines")]
		public bool SortLinesRemoveDuplicateLines
		{
			get { return m_sortLinesRemoveDuplicateLines; }
			set
			{
				if (m_sortLinesRemoveDuplicateLines == value)
					return;
				m_sortLinesRemoveDuplicateLines = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SortLinesRemoveDuplicateLines"));
			}
		}

		[Category("General settings")]
		[Description("Pressing escape will close active tab, if document diff")]
		public bool EscapeClosesDiffTab
		{
			get { return m_escapeClosesDiffTab; }
			set
			{
				if (m_escapeClosesDiffTab == value)
					return;
				m_escapeClosesDiffTab = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("EscapeClosesDiffTab"));
			}
		}

		[Category("General settings")]
		[Description("Pressing escape will close active tab, if folder diff")]
		public bool EscapeClosesFolderDiff
		{
			get { return m_escapeClosesFolderDiff; }
			set
			{
				if (m_escapeClosesFolderDiff == value)
					return;
				m_escapeClosesFolderDiff = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("EscapeClosesFolderDiff"));
			}
		}

		[Category("General settings")]
		[Description("Custom commands location in the context menu")]
		public CustomCommandsItemsLocation CustomCommandsLocation
		{
			get { return m_customCommandsLocation; }
			set
			{
				if (m_customCommandsLocation == value)
					return;
				m_customCommandsLocation = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("CustomCommandsLocation"));
			}
		}

		public List<string> HighlightingCache
		{
			get { return m_highlightingCache; }
			set 
			{ 
				// Only assigning a different list object raises the event. Adding to the returned
				// list stores the entries silently, and PerformSave still writes them.
				if (m_highlightingCache == value)
					return;
				m_highlightingCache = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("HighlightingCache"));
			}
		}

		[Browsable(false)]
		[SuppressMessage("Usage", "CA2227", Justification = "Module compatible")]
		public List<string> RecentLeftPaths
		{
			get { return m_recentLeftPaths; }
			set 
			{ 
				if (m_recentLeftPaths == value)
					return;
				m_recentLeftPaths = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RecentLeftPaths"));
			}
		}

		[Browsable(false)]
		[SuppressMessage("Usage", "CA2227", Justification = "Module compatible")]
		public List<string> RecentRightPaths
		{
			get { return m_recentRightPaths; }
			set 
			{ 
				if (m_recentRightPaths == value)
					return;
				m_recentRightPaths = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RecentRightPaths"));
			}
		}

		[Browsable(false)]
		[SuppressMessage("Usage", "CA2227", Justification = "Module compatible")]
		public List<string> RecentLeftFolderPaths
		{
			get { return m_recentLeftFolderPaths; }
			set 
			{ 
				if (m_recentLeftFolderPaths == value)
					return;
				m_recentLeftFolderPaths = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RecentLeftFolderPaths"));
			}
		}

		[Browsable(false)]
		[SuppressMessage("Usage", "CA2227", Justification = "Module compatible")]
		public List<string> RecentRightFolderPaths
		{
			get { return m_recentRightFolderPaths; }
			set 
			{ 
				if (m_recentRightFolderPaths == value)
					return;
				m_recentRightFolderPaths = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RecentRightFolderPaths"));
			}
		}

		/// <summary>
		/// The same list that RecentDiffPaths parses, in its raw "left|right" form.
		/// </summary>
		public List<string> RecentDiffPathsInternal
		{
			get { return m_recentDiffPathsInternal; }
			set 
			{ 
				if (m_recentDiffPathsInternal == value)
					return;
				m_recentDiffPathsInternal = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RecentDiffPathsInternal"));
			}
		}

		[SuppressMessage("Usage", "CA2227", Justification = "Module compatible")]
		public List<string> CustomSyntaxHighlightingBindings
		{
			get { return m_customSyntaxHighlightingBindings; }
			set 
			{ 
				if (m_customSyntaxHighlightingBindings == value)
					return;
				m_customSyntaxHighlightingBindings = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("CustomSyntaxHighlightingBindings"));
			}
		}
		public List<string> CustomCommands
		{
			get { return m_customCommands; }
			set 
			{ 
				if (m_customCommands == value)
					return;
				m_customCommands = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("CustomCommands"));
			}
		}

		[Category("Colors")]
		public Color BackgroundColor
		{
			get { return m_backgroundColor; }
			set
			{
				// Color's == compares channel values, so assigning an identical colour raises
				// nothing.
				if (m_backgroundColor == value)
					return;
				m_backgroundColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("BackgroundColor"));
			}
		}

		[Category("Colors")]
		public Color TextColor
		{
			get { return m_textColor; }
			set
			{
				if (m_textColor == value)
					return;
				m_textColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TextColor"));
			}
		}

		[Category("Colors")]
		public Color WhitespaceCharacterColor
		{
			get { return m_whitespaceCharacterColor; }
			set
			{
				if (m_whitespaceCharacterColor == value)
					return;
				m_whitespaceCharacterColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WhitespaceCharacterColor"));
			}
		}

		[Category("Colors")]
		[Description("What background line color to use for edits only present in the right side text")]
		public Color AddLineColor
		{
			get { return m_addLineColor; }
			set
			{
				if (m_addLineColor == value)
					return;
				m_addLineColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("AddLineColor"));
			}
		}

		[Category("Colors")]
		[Description("What background line color to use for edits only present in the left side text")]
		public Color RemoveLineColor
		{
			get { return m_removeLineColor; }
			set
			{
				if (m_removeLineColor == value)
					return;
				m_removeLineColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("RemoveLineColor"));
			}
		}

		[Category("Colors")]
		public Color ChangeLineColor
		{
			get { return m_changeLineColor; }
			set
			{
				if (m_changeLineColor == value)
					return;
				m_changeLineColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ChangeLineColor"));
			}
		}

		[Category("Colors")]
		[Description("What background line color to use for edited, undiffed, text")]
		public Color EditedLineColor
		{
			get { return m_editedLineColor; }
			set
			{
				if (m_editedLineColor == value)
					return;
				m_editedLineColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("EditedLineColor"));
			}
		}

		[Category("Colors")]
		[Description("What background line color to use for forced aligned blocks")]
		public Color ForcedLineColor
		{
			get { return m_forcedLineColor; }
			set
			{
				if (m_forcedLineColor == value)
					return;
				m_forcedLineColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ForcedLineColor"));
			}
		}


		[Category("Colors")]
		public Color ChangeCharacterColor
		{
			get { return m_changeCharacterColor; }
			set
			{
				if (m_changeCharacterColor == value)
					return;
				m_changeCharacterColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ChangeCharacterColor"));
			}
		}

		[Category("Colors")]
		public Color SelectionColor
		{
			get { return m_selectionColor; }
			set
			{
				if (m_selectionColor == value)
					return;
				m_selectionColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionColor"));
			}
		}

		[Category("Colors")]
		public Color SelectionForegroundColor
		{
			get { return m_selectionForegroundColor; }
			set
			{
				if (m_selectionForegroundColor == value)
					return;
				m_selectionForegroundColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionForegroundColor"));
			}
		}

		[Category("Colors")]
		public Color SelectionHighlightColor
		{
			get { return m_selectionHighlightColor; }
			set
			{
				if (m_selectionHighlightColor == value)
					return;
				m_selectionHighlightColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightColor"));
			}
		}

		[Category("Colors")]
		public Color SelectionHighlightForegroundColor
		{
			get { return m_selectionHighlightForegroundColor; }
			set
			{
				if (m_selectionHighlightForegroundColor == value)
					return;
				m_selectionHighlightForegroundColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightForegroundColor"));
			}
		}

		[Category("Colors")]
		[Description("Selection highlighting in thumb")]
		public Color SelectionHighlightColorInThumb
		{
			get { return m_selectionHighlightColorInThumb; }
			set
			{
				if (m_selectionHighlightColorInThumb == value)
					return;
				m_selectionHighlightColorInThumb = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightColorInThumb"));
			}
		}

		[Category("Colors")]
		public Color ErrorColor
		{
			get { return m_errorColor; }
			set 
			{ 
				if (m_errorColor == value)
					return;
				m_errorColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ErrorColor"));
			}
		}

		[Category("Colors")]
		public Color SplitterColor
		{
			get { return m_splitterColor; }
			set
			{
				if (m_splitterColor == value)
					return;
				m_splitterColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SplitterColor"));
			}
		}

		[Category("Colors")]
		public Color SelectedEditBorderColor
		{
			get { return m_selectedEditBorderColor; }
			set
			{
				if (m_selectedEditBorderColor == value)
					return;
				m_selectedEditBorderColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("SelectedEditBorderColor"));
			}
		}

		[Category("Colors")]
		public Color WindowBackgroundColor
		{
			get { return m_windowBackgroundColor; }
			set
			{
				if (m_windowBackgroundColor == value)
					return;
				m_windowBackgroundColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WindowBackgroundColor"));
			}
		}

		[Category("Colors")]
		public Color WindowTextColor
		{
			get { return m_windowTextColor; }
			set
			{
				if (m_windowTextColor == value)
					return;
				m_windowTextColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("WindowTextColor"));
			}
		}

		[Category("Colors")]
		public Color HoveredTabColor
		{
			get { return m_hoveredTabColor; }
			set
			{
				if (m_hoveredTabColor == value)
					return;
				m_hoveredTabColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("HoveredTabColor"));
			}
		}

		[Category("Colors")]
		[Description("Thumbnail current view indicator")]
		public Color ThumbViewIndicatorColor
		{
			get { return m_thumbViewIndicatorColor; }
			set
			{
				if (m_thumbViewIndicatorColor == value)
					return;
				m_thumbViewIndicatorColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ThumbViewIndicatorColor"));
			}
		}

		[Category("Colors")]
		public Color InvalidPathBackgroundColor
		{
			get { return m_invalidPathBackgroundColor; }
			set { 
				if (m_invalidPathBackgroundColor == value)
					return;
				m_invalidPathBackgroundColor = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("InvalidPathBackgroundColor"));
			}
		}

		[Category("Colors")]
		public float ThumbColorStrength
		{
			get { return m_thumbColorStrength; }
			set
			{
				if (m_thumbColorStrength == value)
					return;
				m_thumbColorStrength = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("ThumbColorStrength"));
			}
		}

		[Category("Colors")]
		[Description("Max time to allow for auto-rediff on save")]
		public float AutoRediffMinTime
		{
			get { return m_autoRediffMinTime; }
			set
			{
				if (m_autoRediffMinTime == value)
					return;
				m_autoRediffMinTime = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("AutoRediffMinTime"));
			}
		}

		[Browsable(false)]
		public TagChangesOptions TagChangesOptions
		{
			get { return m_tagChangesOptions; }
			set
			{
				// Compared with the type's == operator. The value is written as ToString text and
				// parsed back with Enum.TryParse.
				if (m_tagChangesOptions == value)
					return;
				m_tagChangesOptions = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TagChangesOptions"));
			}
		}

		[Browsable(false)]
		public string TagChangesLastStartTag
		{
			get { return m_tagChangesLastStartTag; }
			set
			{
				if (m_tagChangesLastStartTag == value)
					return;
				m_tagChangesLastStartTag = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TagChangesLastStartTag"));
			}
		}

		[Browsable(false)]
		public string TagChangesLastEndTag
		{
			get { return m_tagChangesLastEndTag; }
			set
			{
				if (m_tagChangesLastEndTag == value)
					return;
				m_tagChangesLastEndTag = value;
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs("TagChangesLastEndTag"));
			}
		}
		#endregion

		// We need to trigger all property changed events when we change the settings after a load, (for instance, after cancelling
		// preferences, since we reload the settings then)
		public void TriggerAllPropertyChanged()
		{
			// With no subscribers this returns at once. No field is touched here, so every handler
			// sees the values already in place when its event fires.
			if (PropertyChanged == null)
				return;
			// A property added to the class needs its name listed here so that reloads refresh
			// bindings to it.
			PropertyChanged(this, new PropertyChangedEventArgs("UseTabs"));
			PropertyChanged(this, new PropertyChangedEventArgs("Location"));
			PropertyChanged(this, new PropertyChangedEventArgs("DefaultEncoding"));
			PropertyChanged(this, new PropertyChangedEventArgs("UseThreading"));
			PropertyChanged(this, new PropertyChangedEventArgs("AlwaysOnTop"));
			PropertyChanged(this, new PropertyChangedEventArgs("LeftPathFromAppArgument"));
			PropertyChanged(this, new PropertyChangedEventArgs("RightPathFromAppArgument"));
			PropertyChanged(this, new PropertyChangedEventArgs("WindowIsMaximized"));
			PropertyChanged(this, new PropertyChangedEventArgs("SaveWindowSizeAndPosition"));
			PropertyChanged(this, new PropertyChangedEventArgs("WindowPosLeft"));
			PropertyChanged(this, new PropertyChangedEventArgs("WindowPosTop"));
			PropertyChanged(this, new PropertyChangedEventArgs("WindowWidth"));
			PropertyChanged(this, new PropertyChangedEventArgs("WindowHeight"));
			PropertyChanged(this, new PropertyChangedEventArgs("SplitterWidth"));
			PropertyChanged(this, new PropertyChangedEventArgs("SplitterPosition"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowToolbar"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowStatusbar"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowViewPane"));
			PropertyChanged(this, new PropertyChangedEventArgs("ToolbarOnMenuBar"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowWhitespaceCharacters"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowWhitespaceCharactersInDiffPane"));
			PropertyChanged(this, new PropertyChangedEventArgs("InsertSpacesInsteadOfTabs"));
			PropertyChanged(this, new PropertyChangedEventArgs("FontIsBold"));
			PropertyChanged(this, new PropertyChangedEventArgs("AlwaysCycleToNextTab"));
			PropertyChanged(this, new PropertyChangedEventArgs("LinesSlidingDistanceHint"));
			PropertyChanged(this, new PropertyChangedEventArgs("ToolbarTextLabels"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowFilesIdenticalDialog"));
			PropertyChanged(this, new PropertyChangedEventArgs("IgnoreWhitespaceLengthChanges"));
			PropertyChanged(this, new PropertyChangedEventArgs("CaseSensitive"));
			PropertyChanged(this, new PropertyChangedEventArgs("IgnoreAddedBlankLines"));
			PropertyChanged(this, new PropertyChangedEventArgs("UseNodeSliding"));
			PropertyChanged(this, new PropertyChangedEventArgs("MaxLineByLineChangeComparisons"));
			PropertyChanged(this, new PropertyChangedEventArgs("StringCharacterSliding"));
			PropertyChanged(this, new PropertyChangedEventArgs("FixLineSplitters"));
			PropertyChanged(this, new PropertyChangedEventArgs("CreateChangedEdits"));
			PropertyChanged(this, new PropertyChangedEventArgs("PostCreateChangedEdits"));
			PropertyChanged(this, new PropertyChangedEventArgs("Delimiters"));
			PropertyChanged(this, new PropertyChangedEventArgs("UseSyntaxColors"));
			PropertyChanged(this, new PropertyChangedEventArgs("NotificationAnimation"));
			PropertyChanged(this, new PropertyChangedEventArgs("LockScrolling"));
			PropertyChanged(this, new PropertyChangedEventArgs("SyntaxHighlightChangedEdits"));
			PropertyChanged(this, new PropertyChangedEventArgs("SyntaxHighlightOnlyInXEdits"));
			PropertyChanged(this, new PropertyChangedEventArgs("DefaultSyntaxHighlighter"));
			PropertyChanged(this, new PropertyChangedEventArgs("ThumbScrollLeft"));
			PropertyChanged(this, new PropertyChangedEventArgs("ThumbScrollWidth"));
			PropertyChanged(this, new PropertyChangedEventArgs("ThumbnailBackgroundFade"));
			PropertyChanged(this, new PropertyChangedEventArgs("OverrideDefaultWindowColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("GroupAdjacentEdits"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowLeftLineNumbers"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowRightLineNumbers"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowRightLineNumbersToTheRight"));
			PropertyChanged(this, new PropertyChangedEventArgs("AlignFontWithPixels"));
			PropertyChanged(this, new PropertyChangedEventArgs("RecentFilesCount"));
			PropertyChanged(this, new PropertyChangedEventArgs("SuppressProgressDialog"));
			PropertyChanged(this, new PropertyChangedEventArgs("TabSize"));
			PropertyChanged(this, new PropertyChangedEventArgs("Font"));
			PropertyChanged(this, new PropertyChangedEventArgs("FontSize"));
			PropertyChanged(this, new PropertyChangedEventArgs("HighlightLineWithCaret"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingInThumbnail"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingInText"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingSeparation"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingIgnoreCase"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingWholeWord"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightingOnSelectionChanged"));
			PropertyChanged(this, new PropertyChangedEventArgs("FileChangedOnDiskSetting"));
			PropertyChanged(this, new PropertyChangedEventArgs("FileChangedOnDiskTooltipShown"));
			PropertyChanged(this, new PropertyChangedEventArgs("StringDiffMode"));
			PropertyChanged(this, new PropertyChangedEventArgs("LineDiffMode"));
			PropertyChanged(this, new PropertyChangedEventArgs("UsePercentageDistancePenalty"));
			PropertyChanged(this, new PropertyChangedEventArgs("TmpDevFlipFeature"));
			PropertyChanged(this, new PropertyChangedEventArgs("DebugDiffing"));
			PropertyChanged(this, new PropertyChangedEventArgs("GoToFirstDiffOnLoad"));
			PropertyChanged(this, new PropertyChangedEventArgs("ClosingLastTabCloseApp"));
			PropertyChanged(this, new PropertyChangedEventArgs("MaxTabHeaderWidth"));
			PropertyChanged(this, new PropertyChangedEventArgs("ShowDiffCountOnTabHeader"));
			PropertyChanged(this, new PropertyChangedEventArgs("TabHeaderStyle"));
			PropertyChanged(this, new PropertyChangedEventArgs("TabIcons"));
			PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffUseIgnoreFiles"));
			PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffShowOverwritePrompt"));
			PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffShowDeletePrompt"));
			PropertyChanged(this, new PropertyChangedEventArgs("FolderDiffMethod"));
			PropertyChanged(this, new PropertyChangedEventArgs("ExcludedFolderDiffPaths"));
			PropertyChanged(this, new PropertyChangedEventArgs("TemporaryExcludedFolderDiffPaths"));
			PropertyChanged(this, new PropertyChangedEventArgs("SortLinesAlphabetically"));
			PropertyChanged(this, new PropertyChangedEventArgs("SortLinesIgnoreCharacterCasing"));
			PropertyChanged(this, new PropertyChangedEventArgs("SortLinesIgnoreWhitespace"));
			PropertyChanged(this, new PropertyChangedEventArgs("SortLinesReverseSorting"));
			PropertyChanged(this, new PropertyChangedEventArgs("SortLinesRemoveEmptyLines"));
			PropertyChanged(this, new PropertyChangedEventArgs("SortLinesRemoveDuplicateLines"));
			PropertyChanged(this, new PropertyChangedEventArgs("EscapeClosesDiffTab"));
			PropertyChanged(this, new PropertyChangedEventArgs("EscapeClosesFolderDiff"));
			PropertyChanged(this, new PropertyChangedEventArgs("CustomCommandsLocation"));

			// List properties follow. Their handlers receive the current list objects, which
			// CopyFrom refills in place instead of replacing.
			PropertyChanged(this, new PropertyChangedEventArgs("HighlightingCache"));
			PropertyChanged(this, new PropertyChangedEventArgs("RecentLeftPaths"));
			PropertyChanged(this, new PropertyChangedEventArgs("RecentRightPaths"));
			PropertyChanged(this, new PropertyChangedEventArgs("RecentLeftFolderPaths"));
			PropertyChanged(this, new PropertyChangedEventArgs("RecentRightFolderPaths"));
			PropertyChanged(this, new PropertyChangedEventArgs("RecentDiffPathsInternal"));
			PropertyChanged(this, new PropertyChangedEventArgs("CustomSyntaxHighlightingBindings"));
			PropertyChanged(this, new PropertyChangedEventArgs("CustomCommands"));

			// Colour and remaining display properties come last. The order of the calls only
			// decides which handler runs first.
			PropertyChanged(this, new PropertyChangedEventArgs("BackgroundColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("TextColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("WhitespaceCharacterColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("AddLineColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("RemoveLineColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("ChangeLineColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("EditedLineColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("ForcedLineColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("ChangeCharacterColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionForegroundColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightForegroundColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectionHighlightColorInThumb"));
			PropertyChanged(this, new PropertyChangedEventArgs("ErrorColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("SplitterColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("SelectedEditBorderColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("WindowBackgroundColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("WindowTextColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("HoveredTabColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("ThumbViewIndicatorColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("InvalidPathBackgroundColor"));
			PropertyChanged(this, new PropertyChangedEventArgs("ThumbColorStrength"));
			PropertyChanged(this, new PropertyChangedEventArgs("AutoRediffMinTime"));
			PropertyChanged(this, new PropertyChangedEventArgs("TagChangesOptions"));
			PropertyChanged(this, new PropertyChangedEventArgs("TagChangesLastStartTag"));
			PropertyChanged(this, new PropertyChangedEventArgs("TagChangesLastEndTag"));
		}
		/// <summary>
		/// Raised by the setters with the property's name. The null checks throughout mean nothing
		/// is raised while no handler is attached.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raised by Save and Export before writing, so handlers can copy live state into these
		/// settings first. If a handler throws, the surrounding catch swallows the exception and
		/// the file is not written.
		/// </summary>
		public event EventHandler PreSave;

		// If you don't call load, or call Load after changing settings, settings will be loaded from whatever location we last used, and saved to that same location if SaveSettings gets called!
		public bool LoadInProgress = false;

		/// <summary>
		/// Computed on first read from AppContext.BaseDirectory, made absolute and given a trailing
		/// backslash, then cached in s_appPath for the rest of the process. Example:
		/// "C:\Tools\Diff" becomes "C:\Tools\Diff\".
		/// </summary>
		public static string AppPath
		{
			get
			{
				if (s_appPath == null)
				{
					s_appPath = Path.GetFullPath(AppContext.BaseDirectory);
					if (!s_appPath.EndsWith("\\"))
						s_appPath += "\\";
				}
				return s_appPath;
			}
		}

		private static string s_appPath = null;

		/// <summary>
		/// Tests write access by opening the file for writing and closing it at once; any
		/// exception, such as access denied, a read-only file or a sharing conflict, gives false.
		/// FileMode.OpenOrCreate creates an empty file when none exists. Load calls this only after
		/// File.Exists has found the file, so it never creates one there.
		/// </summary>
		public static bool CanWriteToFile(string fileName)
		{
			try
			{
				// Manually open/close the file so we can specify full sharing
				using (FileStream file = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
					return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Maps a location to a full file path. AppData gives the file under a Diffinity folder in
		/// the user's application data, and any other value gives the file in the executable's
		/// folder. The path is only computed; the file or folder may not exist.
		/// </summary>
		public static string GetSettingsFilePath(SaveLocation location)
		{
			if (location == SaveLocation.AppData)
			{
				return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Diffinity\" + CFGNAME;
			}
			return Path.GetFullPath(AppPath + @"\" + CFGNAME);
		}

		/// <summary>
		/// For Exe only the file is deleted. For any other location, the whole folder holding the
		/// file is deleted recursively, taking anything else in that Diffinity folder with it.
		/// Failures, including a missing file or folder, are ignored.
		/// </summary>
		public static void RemoveSettingsFile(SaveLocation location)
		{
			var configPath = GetSettingsFilePath(location);

			if (location == SaveLocation.Exe)
			{
				try
				{
					File.Delete(configPath);
				}
				catch
				{ 
					// ignore
				}
			}
			else
			{
				try
				{
					Directory.Delete(Path.GetDirectoryName(configPath), true);
				}
				catch
				{ 
					// ignore
				}
			}
		}

		/// <summary>
		/// Writes to the file for the current Location, with scalars only where they differ from
		/// s_defaults. InternalSave creates the folder if needed. Every exception is swallowed, so
		/// the caller gets no sign of failure.
		/// </summary>
		public void Save()
		{
			try
			{
				if (PreSave != null)
					PreSave(this, EventArgs.Empty);
				var file = GetSettingsFilePath(this.Location);
				InternalSave(file, false);
			}
			catch
			{ 
				// ignore
			}
		}

		/// <summary>
		/// Serializes the settings as "Name: value" lines into a ValueStringBuilder and writes them
		/// to the stream in one call. A scalar is written when bExportUnchangedProperties is set or
		/// its value differs from s_defaults; list settings are always written. Keys must match
		/// those LoadSetting recognizes, and a value must not contain a line break, because each
		/// line holds exactly one setting.
		/// </summary>
		private void PerformSave(Stream stream, bool bExportUnchangedProperties)
		{
			// CurrentCulture belongs to the calling thread. Capturing it first lets the finally
			// block restore the caller's culture even when writing throws.
			var prevCulture = CultureInfo.CurrentCulture;
			try
			{
				// Set the culture so numbers don't add locale formatting
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

				var sb = new ValueStringBuilder(16384);

				// Example: with UseTabs false this writes "UseTabs: False", while true equals
				// s_defaults and is left out, so a later load keeps the initializer's true.
				// Booleans come from bool.ToString as "True" or "False", which ParseBool reads
				// back.
				if (bExportUnchangedProperties || m_useTabs != s_defaults.m_useTabs) { sb.Append("UseTabs: "); sb.AppendLine(m_useTabs.ToString()); }
				// Enums are written by member name, the form that Enum.TryParse in LoadSetting
				// expects.
				if (bExportUnchangedProperties || m_location != s_defaults.m_location) { sb.Append("Location: "); sb.AppendLine(m_location.ToString()); }
				if (bExportUnchangedProperties || m_defaultEncoding != s_defaults.m_defaultEncoding) { sb.Append("DefaultEncoding: "); sb.AppendLine(m_defaultEncoding); }
				if (bExportUnchangedProperties || m_useThreading != s_defaults.m_useThreading) { sb.Append("UseThreading: "); sb.AppendLine(m_useThreading.ToString()); }
				if (bExportUnchangedProperties || m_alwaysOnTop != s_defaults.m_alwaysOnTop) { sb.Append("AlwaysOnTop: "); sb.AppendLine(m_alwaysOnTop.ToString()); }
				// Strings are compared by value with !=, so an unchanged path is left out of the
				// file.
				if (bExportUnchangedProperties || m_leftPathFromAppArgument != s_defaults.m_leftPathFromAppArgument) { sb.Append("LeftPathFromAppArgument: "); sb.AppendLine(m_leftPathFromAppArgument); }
				if (bExportUnchangedProperties || m_rightPathFromAppArgument != s_defaults.m_rightPathFromAppArgument) { sb.Append("RightPathFromAppArgument: "); sb.AppendLine(m_rightPathFromAppArgument); }
				if (bExportUnchangedProperties || m_windowIsMaximized != s_defaults.m_windowIsMaximized) { sb.Append("WindowIsMaximized: "); sb.AppendLine(m_windowIsMaximized.ToString()); }
				if (bExportUnchangedProperties || m_saveWindowSizeAndPosition != s_defaults.m_saveWindowSizeAndPosition) { sb.Append("SaveWindowSizeAndPosition: "); sb.AppendLine(m_saveWindowSizeAndPosition.ToString()); }
				// LoadSetting reads these numbers back with float.Parse and the invariant culture,
				// matching the invariant culture set above for writing.
				if (bExportUnchangedProperties || m_windowPosLeft != s_defaults.m_windowPosLeft) { sb.Append("WindowPosLeft: "); sb.AppendLine(m_windowPosLeft); }
				if (bExportUnchangedProperties || m_windowPosTop != s_defaults.m_windowPosTop) { sb.Append("WindowPosTop: "); sb.AppendLine(m_windowPosTop); }
				if (bExportUnchangedProperties || m_windowWidth != s_defaults.m_windowWidth) { sb.Append("WindowWidth: "); sb.AppendLine(m_windowWidth); }
				if (bExportUnchangedProperties || m_windowHeight != s_defaults.m_windowHeight) { sb.Append("WindowHeight: "); sb.AppendLine(m_windowHeight); }
				if (bExportUnchangedProperties || m_splitterWidth != s_defaults.m_splitterWidth) { sb.Append("SplitterWidth: "); sb.AppendLine(m_splitterWidth); }
				if (bExportUnchangedProperties || m_splitterPosition != s_defaults.m_splitterPosition) { sb.Append("SplitterPosition: "); sb.AppendLine(m_splitterPosition); }
				if (bExportUnchangedProperties || m_showToolbar != s_defaults.m_showToolbar) { sb.Append("ShowToolbar: "); sb.AppendLine(m_showToolbar.ToString()); }
				if (bExportUnchangedProperties || m_showStatusbar != s_defaults.m_showStatusbar) { sb.Append("ShowStatusbar: "); sb.AppendLine(m_showStatusbar.ToString()); }
				if (bExportUnchangedProperties || m_showViewPane != s_defaults.m_showViewPane) { sb.Append("ShowViewPane: "); sb.AppendLine(m_showViewPane.ToString()); }
				if (bExportUnchangedProperties || m_toolbarOnMenuBar != s_defaults.m_toolbarOnMenuBar) { sb.Append("ToolbarOnMenuBar: "); sb.AppendLine(m_toolbarOnMenuBar.ToString()); }
				if (bExportUnchangedProperties || m_showWhitespaceCharacters != s_defaults.m_showWhitespaceCharacters) { sb.Append("ShowWhitespaceCharacters: "); sb.AppendLine(m_showWhitespaceCharacters.ToString()); }
				if (bExportUnchangedProperties || m_showWhitespaceCharactersInDiffPane != s_defaults.m_showWhitespaceCharactersInDiffPane) { sb.Append("ShowWhitespaceCharactersInDiffPane: "); sb.AppendLine(m_showWhitespaceCharactersInDiffPane.ToString()); }
				if (bExportUnchangedProperties || m_insertSpacesInsteadOfTabs != s_defaults.m_insertSpacesInsteadOfTabs) { sb.Append("InsertSpacesInsteadOfTabs: "); sb.AppendLine(m_insertSpacesInsteadOfTabs.ToString()); }
				if (bExportUnchangedProperties || m_fontIsBold != s_defaults.m_fontIsBold) { sb.Append("FontIsBold: "); sb.AppendLine(m_fontIsBold.ToString()); }
				if (bExportUnchangedProperties || m_alwaysCycleToNextTab != s_defaults.m_alwaysCycleToNextTab) { sb.Append("AlwaysCycleToNextTab: "); sb.AppendLine(m_alwaysCycleToNextTab.ToString()); }
				if (bExportUnchangedProperties || m_linesSlidingDistanceHint != s_defaults.m_linesSlidingDistanceHint) { sb.Append("LinesSlidingDistanceHint: "); sb.AppendLine(m_linesSlidingDistanceHint.ToString()); }
				if (bExportUnchangedProperties || m_toolbarTextLabels != s_defaults.m_toolbarTextLabels) { sb.Append("ToolbarTextLabels: "); sb.AppendLine(m_toolbarTextLabels.ToString()); }
				if (bExportUnchangedProperties || m_showFilesIdenticalDialog != s_defaults.m_showFilesIdenticalDialog) { sb.Append("ShowFilesIdenticalDialog: "); sb.AppendLine(m_showFilesIdenticalDialog.ToString()); }
				if (bExportUnchangedProperties || m_ignoreWhitespaceLengthChanges != s_defaults.m_ignoreWhitespaceLengthChanges) { sb.Append("IgnoreWhitespaceLengthChanges: "); sb.AppendLine(m_ignoreWhitespaceLengthChanges.ToString()); }
				if (bExportUnchangedProperties || m_caseSensitive != s_defaults.m_caseSensitive) { sb.Append("CaseSensitive: "); sb.AppendLine(m_caseSensitive.ToString()); }
				if (bExportUnchangedProperties || m_ignoreAddedBlankLines != s_defaults.m_ignoreAddedBlankLines) { sb.Append("IgnoreAddedBlankLines: "); sb.AppendLine(m_ignoreAddedBlankLines.ToString()); }
				if (bExportUnchangedProperties || m_useNodeSliding != s_defaults.m_useNodeSliding) { sb.Append("UseNodeSliding: "); sb.AppendLine(m_useNodeSliding.ToString()); }
				if (bExportUnchangedProperties || m_maxLineByLineChangeComparisons != s_defaults.m_maxLineByLineChangeComparisons) { sb.Append("MaxLineByLineChangeComparisons: "); sb.AppendLine(m_maxLineByLineChangeComparisons); }
				if (bExportUnchangedProperties || m_stringCharacterSliding != s_defaults.m_stringCharacterSliding) { sb.Append("StringCharacterSliding: "); sb.AppendLine(m_stringCharacterSliding.ToString()); }
				if (bExportUnchangedProperties || m_fixLineSplitters != s_defaults.m_fixLineSplitters) { sb.Append("FixLineSplitters: "); sb.AppendLine(m_fixLineSplitters.ToString()); }
				if (bExportUnchangedProperties || m_createChangedEdits != s_defaults.m_createChangedEdits) { sb.Append("CreateChangedEdits: "); sb.AppendLine(m_createChangedEdits.ToString()); }
				if (bExportUnchangedProperties || m_postCreateChangedEdits != s_defaults.m_postCreateChangedEdits) { sb.Append("PostCreateChangedEdits: "); sb.AppendLine(m_postCreateChangedEdits.ToString()); }
				// Written raw after "Delimiters: ". On load only the first ':' splits the line, so
				// ':' inside the value survives. PerformLoad trims the value, so spaces at either
				// end of a custom delimiter set are lost.
				if (bExportUnchangedProperties || m_delimiters != s_defaults.m_delimiters) { sb.Append("Delimiters: "); sb.AppendLine(m_delimiters); }
				if (bExportUnchangedProperties || m_useSyntaxColors != s_defaults.m_useSyntaxColors) { sb.Append("UseSyntaxColors: "); sb.AppendLine(m_useSyntaxColors.ToString()); }
				if (bExportUnchangedProperties || m_notificationAnimation != s_defaults.m_notificationAnimation) { sb.Append("NotificationAnimation: "); sb.AppendLine(m_notificationAnimation.ToString()); }
				if (bExportUnchangedProperties || m_lockScrolling != s_defaults.m_lockScrolling) { sb.Append("LockScrolling: "); sb.AppendLine(m_lockScrolling.ToString()); }
				if (bExportUnchangedProperties || m_syntaxHighlightChangedEdits != s_defaults.m_syntaxHighlightChangedEdits) { sb.Append("SyntaxHighlightChangedEdits: "); sb.AppendLine(m_syntaxHighlightChangedEdits.ToString()); }
				if (bExportUnchangedProperties || m_syntaxHighlightOnlyInXEdits != s_defaults.m_syntaxHighlightOnlyInXEdits) { sb.Append("SyntaxHighlightOnlyInXEdits: "); sb.AppendLine(m_syntaxHighlightOnlyInXEdits.ToString()); }
				if (bExportUnchangedProperties || m_defaultSyntaxHighlighter != s_defaults.m_defaultSyntaxHighlighter) { sb.Append("DefaultSyntaxHighlighter: "); sb.AppendLine(m_defaultSyntaxHighlighter); }
				if (bExportUnchangedProperties || m_thumbScrollLeft != s_defaults.m_thumbScrollLeft) { sb.Append("ThumbScrollLeft: "); sb.AppendLine(m_thumbScrollLeft.ToString()); }
				if (bExportUnchangedProperties || m_thumbScrollWidth != s_defaults.m_thumbScrollWidth) { sb.Append("ThumbScrollWidth: "); sb.AppendLine(m_thumbScrollWidth); }
				if (bExportUnchangedProperties || m_thumbnailBackgroundFade != s_defaults.m_thumbnailBackgroundFade) { sb.Append("ThumbnailBackgroundFade: "); sb.AppendLine(m_thumbnailBackgroundFade); }
				if (bExportUnchangedProperties || m_overrideDefaultWindowColor != s_defaults.m_overrideDefaultWindowColor) { sb.Append("OverrideDefaultWindowColor: "); sb.AppendLine(m_overrideDefaultWindowColor.ToString()); }
				if (bExportUnchangedProperties || m_groupAdjacentEdits != s_defaults.m_groupAdjacentEdits) { sb.Append("GroupAdjacentEdits: "); sb.AppendLine(m_groupAdjacentEdits.ToString()); }
				if (bExportUnchangedProperties || m_showLeftLineNumbers != s_defaults.m_showLeftLineNumbers) { sb.Append("ShowLeftLineNumbers: "); sb.AppendLine(m_showLeftLineNumbers.ToString()); }
				if (bExportUnchangedProperties || m_showRightLineNumbers != s_defaults.m_showRightLineNumbers) { sb.Append("ShowRightLineNumbers: "); sb.AppendLine(m_showRightLineNumbers.ToString()); }
				if (bExportUnchangedProperties || m_showRightLineNumbersToTheRight != s_defaults.m_showRightLineNumbersToTheRight) { sb.Append("ShowRightLineNumbersToTheRight: "); sb.AppendLine(m_showRightLineNumbersToTheRight.ToString()); }
				if (bExportUnchangedProperties || m_alignFontWithPixels != s_defaults.m_alignFontWithPixels) { sb.Append("AlignFontWithPixels: "); sb.AppendLine(m_alignFontWithPixels.ToString()); }
				if (bExportUnchangedProperties || m_recentFilesCount != s_defaults.m_recentFilesCount) { sb.Append("RecentFilesCount: "); sb.AppendLine(m_recentFilesCount); }
				if (bExportUnchangedProperties || m_suppressProgressDialog != s_defaults.m_suppressProgressDialog) { sb.Append("SuppressProgressDialog: "); sb.AppendLine(m_suppressProgressDialog.ToString()); }
				if (bExportUnchangedProperties || m_tabSize != s_defaults.m_tabSize) { sb.Append("TabSize: "); sb.AppendLine(m_tabSize); }
				if (bExportUnchangedProperties || m_font != s_defaults.m_font) { sb.Append("Font: "); sb.AppendLine(m_font); }
				if (bExportUnchangedProperties || m_fontSize != s_defaults.m_fontSize) { sb.Append("FontSize: "); sb.AppendLine(m_fontSize); }
				if (bExportUnchangedProperties || m_highlightLineWithCaret != s_defaults.m_highlightLineWithCaret) { sb.Append("HighlightLineWithCaret: "); sb.AppendLine(m_highlightLineWithCaret.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightingInThumbnail != s_defaults.m_selectionHighlightingInThumbnail) { sb.Append("SelectionHighlightingInThumbnail: "); sb.AppendLine(m_selectionHighlightingInThumbnail.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightingInText != s_defaults.m_selectionHighlightingInText) { sb.Append("SelectionHighlightingInText: "); sb.AppendLine(m_selectionHighlightingInText.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightingSeparation != s_defaults.m_selectionHighlightingSeparation) { sb.Append("SelectionHighlightingSeparation: "); sb.AppendLine(m_selectionHighlightingSeparation.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightingIgnoreCase != s_defaults.m_selectionHighlightingIgnoreCase) { sb.Append("SelectionHighlightingIgnoreCase: "); sb.AppendLine(m_selectionHighlightingIgnoreCase.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightingWholeWord != s_defaults.m_selectionHighlightingWholeWord) { sb.Append("SelectionHighlightingWholeWord: "); sb.AppendLine(m_selectionHighlightingWholeWord.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightingOnSelectionChanged != s_defaults.m_selectionHighlightingOnSelectionChanged) { sb.Append("SelectionHighlightingOnSelectionChanged: "); sb.AppendLine(m_selectionHighlightingOnSelectionChanged.ToString()); }
				if (bExportUnchangedProperties || m_fileChangedOnDiskSetting != s_defaults.m_fileChangedOnDiskSetting) { sb.Append("FileChangedOnDiskSetting: "); sb.AppendLine(m_fileChangedOnDiskSetting.ToString()); }
				if (bExportUnchangedProperties || m_fileChangedOnDiskTooltipShown != s_defaults.m_fileChangedOnDiskTooltipShown) { sb.Append("FileChangedOnDiskTooltipShown: "); sb.AppendLine(m_fileChangedOnDiskTooltipShown.ToString()); }
				if (bExportUnchangedProperties || m_stringDiffMode != s_defaults.m_stringDiffMode) { sb.Append("StringDiffMode: "); sb.AppendLine(m_stringDiffMode.ToString()); }
				if (bExportUnchangedProperties || m_lineDiffMode != s_defaults.m_lineDiffMode) { sb.Append("LineDiffMode: "); sb.AppendLine(m_lineDiffMode.ToString()); }
				if (bExportUnchangedProperties || m_usePercentageDistancePenalty != s_defaults.m_usePercentageDistancePenalty) { sb.Append("UsePercentageDistancePenalty: "); sb.AppendLine(m_usePercentageDistancePenalty.ToString()); }
				if (bExportUnchangedProperties || m_tmpDevFlipFeature != s_defaults.m_tmpDevFlipFeature) { sb.Append("TmpDevFlipFeature: "); sb.AppendLine(m_tmpDevFlipFeature.ToString()); }
				if (bExportUnchangedProperties || m_debugDiffing != s_defaults.m_debugDiffing) { sb.Append("DebugDiffing: "); sb.AppendLine(m_debugDiffing.ToString()); }
				if (bExportUnchangedProperties || m_goToFirstDiffOnLoad != s_defaults.m_goToFirstDiffOnLoad) { sb.Append("GoToFirstDiffOnLoad: "); sb.AppendLine(m_goToFirstDiffOnLoad.ToString()); }
				if (bExportUnchangedProperties || m_closingLastTabCloseApp != s_defaults.m_closingLastTabCloseApp) { sb.Append("ClosingLastTabCloseApp: "); sb.AppendLine(m_closingLastTabCloseApp.ToString()); }
				if (bExportUnchangedProperties || m_maxTabHeaderWidth != s_defaults.m_maxTabHeaderWidth) { sb.Append("MaxTabHeaderWidth: "); sb.AppendLine(m_maxTabHeaderWidth); }
				if (bExportUnchangedProperties || m_showDiffCountOnTabHeader != s_defaults.m_showDiffCountOnTabHeader) { sb.Append("ShowDiffCountOnTabHeader: "); sb.AppendLine(m_showDiffCountOnTabHeader.ToString()); }
				if (bExportUnchangedProperties || m_tabHeaderStyle != s_defaults.m_tabHeaderStyle) { sb.Append("TabHeaderStyle: "); sb.AppendLine(m_tabHeaderStyle.ToString()); }
				if (bExportUnchangedProperties || m_tabIcons != s_defaults.m_tabIcons) { sb.Append("TabIcons: "); sb.AppendLine(m_tabIcons.ToString()); }
				if (bExportUnchangedProperties || m_folderDiffUseIgnoreFiles != s_defaults.m_folderDiffUseIgnoreFiles) { sb.Append("FolderDiffUseIgnoreFiles: "); sb.AppendLine(m_folderDiffUseIgnoreFiles.ToString()); }
				if (bExportUnchangedProperties || m_folderDiffShowOverwritePrompt != s_defaults.m_folderDiffShowOverwritePrompt) { sb.Append("FolderDiffShowOverwritePrompt: "); sb.AppendLine(m_folderDiffShowOverwritePrompt.ToString()); }
				if (bExportUnchangedProperties || m_folderDiffShowDeletePrompt != s_defaults.m_folderDiffShowDeletePrompt) { sb.Append("FolderDiffShowDeletePrompt: "); sb.AppendLine(m_folderDiffShowDeletePrompt.ToString()); }
				if (bExportUnchangedProperties || m_folderDiffMethod != s_defaults.m_folderDiffMethod) { sb.Append("FolderDiffMethod: "); sb.AppendLine(m_folderDiffMethod.ToString()); }
				// List settings ignore bExportUnchangedProperties. Each entry gets its own line
				// with a repeated key, an empty list writes nothing, and LoadSetting appends the
				// lines back in file order.
				foreach (var folderDiffPath in m_excludedFolderDiffPaths) { sb.Append("ExcludedFolderDiffPaths: "); sb.AppendLine(folderDiffPath); }
				// When called from InternalSave this list has been swapped for an empty one, so no
				// temporary exclusion reaches the file.
				foreach (var folderDiffPath in m_temporaryExcludedFolderDiffPaths) { sb.Append("TemporaryExcludedFolderDiffPaths: "); sb.AppendLine(folderDiffPath); }
				if (bExportUnchangedProperties || m_sortLinesAlphabetically != s_defaults.m_sortLinesAlphabetically) { sb.Append("SortLinesAlphabetically: "); sb.AppendLine(m_sortLinesAlphabetically.ToString()); }
				if (bExportUnchangedProperties || m_sortLinesIgnoreCharacterCasing != s_defaults.m_sortLinesIgnoreCharacterCasing) { sb.Append("SortLinesIgnoreCharacterCasing: "); sb.AppendLine(m_sortLinesIgnoreCharacterCasing.ToString()); }
				if (bExportUnchangedProperties || m_sortLinesIgnoreWhitespace != s_defaults.m_sortLinesIgnoreWhitespace) { sb.Append("SortLinesIgnoreWhitespace: "); sb.AppendLine(m_sortLinesIgnoreWhitespace.ToString()); }
				if (bExportUnchangedProperties || m_sortLinesReverseSorting != s_defaults.m_sortLinesReverseSorting) { sb.Append("SortLinesReverseSorting: "); sb.AppendLine(m_sortLinesReverseSorting.ToString()); }
				if (bExportUnchangedProperties || m_sortLinesRemoveEmptyLines != s_defaults.m_sortLinesRemoveEmptyLines) { sb.Append("SortLinesRemoveEmptyLines: "); sb.AppendLine(m_sortLinesRemoveEmptyLines.ToString()); }
				if (bExportUnchangedProperties || m_sortLinesRemoveDuplicateLines != s_defaults.m_sortLinesRemoveDuplicateLines) { sb.Append("SortLinesRemoveDuplicateLines: "); sb.AppendLine(m_sortLinesRemoveDuplicateLines.ToString()); }
				if (bExportUnchangedProperties || m_escapeClosesDiffTab != s_defaults.m_escapeClosesDiffTab) { sb.Append("EscapeClosesDiffTab: "); sb.AppendLine(m_escapeClosesDiffTab.ToString()); }
				if (bExportUnchangedProperties || m_escapeClosesFolderDiff != s_defaults.m_escapeClosesFolderDiff) { sb.Append("EscapeClosesFolderDiff: "); sb.AppendLine(m_escapeClosesFolderDiff.ToString()); }
				if (bExportUnchangedProperties || m_customCommandsLocation != s_defaults.m_customCommandsLocation) { sb.Append("CustomCommandsLocation: "); sb.AppendLine(m_customCommandsLocation.ToString()); }
				foreach (var highlight in m_highlightingCache) { sb.Append("HighlightingCache: "); sb.AppendLine(highlight); }
				foreach (var path in m_recentLeftPaths) { sb.Append("RecentLeftPaths: "); sb.AppendLine(path); }
				foreach (var path in m_recentRightPaths) { sb.Append("RecentRightPaths: "); sb.AppendLine(path); }
				foreach (var path in m_recentLeftFolderPaths) { sb.Append("RecentLeftFolderPaths: "); sb.AppendLine(path); }
				foreach (var path in m_recentRightFolderPaths) { sb.Append("RecentRightFolderPaths: "); sb.AppendLine(path); }
				// Recent diff pairs are written in their stored "left|right" form and reloaded
				// unchanged.
				foreach (var path in m_recentDiffPathsInternal) { sb.Append("RecentDiffPathsInternal: "); sb.AppendLine(path); }
				foreach (var path in m_customSyntaxHighlightingBindings) { sb.Append("CustomSyntaxHighlightingBindings: "); sb.AppendLine(path); }
				foreach (var path in m_customCommands) { sb.Append("CustomCommands: "); sb.AppendLine(path); }
				// Color.ToString gives "#AARRGGBB", and ParseColor reads all eight digits, alpha
				// included. Opaque white, for example, is written as "#FFFFFFFF" and comes back
				// opaque.
				if (bExportUnchangedProperties || m_backgroundColor != s_defaults.m_backgroundColor) { sb.Append("BackgroundColor: "); sb.AppendLine(m_backgroundColor.ToString()); }
				if (bExportUnchangedProperties || m_textColor != s_defaults.m_textColor) { sb.Append("TextColor: "); sb.AppendLine(m_textColor.ToString()); }
				if (bExportUnchangedProperties || m_whitespaceCharacterColor != s_defaults.m_whitespaceCharacterColor) { sb.Append("WhitespaceCharacterColor: "); sb.AppendLine(m_whitespaceCharacterColor.ToString()); }
				if (bExportUnchangedProperties || m_addLineColor != s_defaults.m_addLineColor) { sb.Append("AddLineColor: "); sb.AppendLine(m_addLineColor.ToString()); }
				if (bExportUnchangedProperties || m_removeLineColor != s_defaults.m_removeLineColor) { sb.Append("RemoveLineColor: "); sb.AppendLine(m_removeLineColor.ToString()); }
				if (bExportUnchangedProperties || m_changeLineColor != s_defaults.m_changeLineColor) { sb.Append("ChangeLineColor: "); sb.AppendLine(m_changeLineColor.ToString()); }
				if (bExportUnchangedProperties || m_editedLineColor != s_defaults.m_editedLineColor) { sb.Append("EditedLineColor: "); sb.AppendLine(m_editedLineColor.ToString()); }
				if (bExportUnchangedProperties || m_forcedLineColor != s_defaults.m_forcedLineColor) { sb.Append("ForcedLineColor: "); sb.AppendLine(m_forcedLineColor.ToString()); }
				if (bExportUnchangedProperties || m_changeCharacterColor != s_defaults.m_changeCharacterColor) { sb.Append("ChangeCharacterColor: "); sb.AppendLine(m_changeCharacterColor.ToString()); }
				if (bExportUnchangedProperties || m_selectionColor != s_defaults.m_selectionColor) { sb.Append("SelectionColor: "); sb.AppendLine(m_selectionColor.ToString()); }
				if (bExportUnchangedProperties || m_selectionForegroundColor != s_defaults.m_selectionForegroundColor) { sb.Append("SelectionForegroundColor: "); sb.AppendLine(m_selectionForegroundColor.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightColor != s_defaults.m_selectionHighlightColor) { sb.Append("SelectionHighlightColor: "); sb.AppendLine(m_selectionHighlightColor.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightForegroundColor != s_defaults.m_selectionHighlightForegroundColor) { sb.Append("SelectionHighlightForegroundColor: "); sb.AppendLine(m_selectionHighlightForegroundColor.ToString()); }
				if (bExportUnchangedProperties || m_selectionHighlightColorInThumb != s_defaults.m_selectionHighlightColorInThumb) { sb.Append("SelectionHighlightColorInThumb: "); sb.AppendLine(m_selectionHighlightColorInThumb.ToString()); }
				if (bExportUnchangedProperties || m_errorColor != s_defaults.m_errorColor) { sb.Append("ErrorColor: "); sb.AppendLine(m_errorColor.ToString()); }
				if (bExportUnchangedProperties || m_splitterColor != s_defaults.m_splitterColor) { sb.Append("SplitterColor: "); sb.AppendLine(m_splitterColor.ToString()); }
				if (bExportUnchangedProperties || m_selectedEditBorderColor != s_defaults.m_selectedEditBorderColor) { sb.Append("SelectedEditBorderColor: "); sb.AppendLine(m_selectedEditBorderColor.ToString()); }
				if (bExportUnchangedProperties || m_windowBackgroundColor != s_defaults.m_windowBackgroundColor) { sb.Append("WindowBackgroundColor: "); sb.AppendLine(m_windowBackgroundColor.ToString()); }
				if (bExportUnchangedProperties || m_windowTextColor != s_defaults.m_windowTextColor) { sb.Append("WindowTextColor: "); sb.AppendLine(m_windowTextColor.ToString()); }
				if (bExportUnchangedProperties || m_hoveredTabColor != s_defaults.m_hoveredTabColor) { sb.Append("HoveredTabColor: "); sb.AppendLine(m_hoveredTabColor.ToString()); }
				if (bExportUnchangedProperties || m_thumbViewIndicatorColor != s_defaults.m_thumbViewIndicatorColor) { sb.Append("ThumbViewIndicatorColor: "); sb.AppendLine(m_thumbViewIndicatorColor.ToString()); }
				if (bExportUnchangedProperties || m_invalidPathBackgroundColor != s_defaults.m_invalidPathBackgroundColor) { sb.Append("InvalidPathBackgroundColor: "); sb.AppendLine(m_invalidPathBackgroundColor.ToString()); }
				if (bExportUnchangedProperties || m_thumbColorStrength != s_defaults.m_thumbColorStrength) { sb.Append("ThumbColorStrength: "); sb.AppendLine(m_thumbColorStrength); }
				if (bExportUnchangedProperties || m_autoRediffMinTime != s_defaults.m_autoRediffMinTime) { sb.Append("AutoRediffMinTime: "); sb.AppendLine(m_autoRediffMinTime); }
				if (bExportUnchangedProperties || m_tagChangesOptions != s_defaults.m_tagChangesOptions) { sb.Append("TagChangesOptions: "); sb.AppendLine(m_tagChangesOptions.ToString()); }
				// The null initial value keeps this out of the file until it is set. A non-null
				// value is written raw and trimmed when read back.
				if (bExportUnchangedProperties || m_tagChangesLastStartTag != s_defaults.m_tagChangesLastStartTag) { sb.Append("TagChangesLastStartTag: "); sb.AppendLine(m_tagChangesLastStartTag); }
				if (bExportUnchangedProperties || m_tagChangesLastEndTag != s_defaults.m_tagChangesLastEndTag) { sb.Append("TagChangesLastEndTag: "); sb.AppendLine(m_tagChangesLastEndTag); }

				// StreamWriter over a stream writes UTF-8 without a byte-order mark. Disposing it
				// also closes the FileStream that InternalSave opened.
				using (var sw = new StreamWriter(stream))
				{
					sw.Write(sb.ToString());
					sw.Flush();
				}
			}
			catch
			{ 
				// ignore
			}
			finally
			{
				// We have to restore the culture state
				CultureInfo.CurrentCulture = prevCulture;
			}
		}

		/// <summary>
		/// Like Save, but writes to a file the caller chooses and can include every scalar. It
		/// raises PreSave first, leaves Location untouched and swallows all errors.
		/// </summary>
		public void Export(string saveFileName, bool bExportUnchangedProperties)
		{
			try
			{
				if (PreSave != null)
					PreSave(this, EventArgs.Empty);
				InternalSave(saveFileName, bExportUnchangedProperties);
			}
			catch
			{ 
				// ignore
			}
		}
		
		// This is a bit silly, but very handy for testing purposes (eg, rounding errors when float converting)
		private void InternalSave(string filename, bool bExportUnchangedProperties = false)
		{
			// Creating the folder lets the first save to the AppData location succeed before the
			// Diffinity folder exists.
			var dir = Path.GetDirectoryName(filename);
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir); // Ensure the directory exists
			// The temporary exclusions are set aside and replaced with an empty list while the
			// file is written, so PerformSave sees none. The finally block puts the original list
			// object back even if opening or writing throws.
			var origFolderDiffExcludedPaths = m_temporaryExcludedFolderDiffPaths;
			m_temporaryExcludedFolderDiffPaths = new List<string>();
			try
			{
				// FileMode.Create truncates any existing file before PerformSave runs, and
				// PerformSave swallows its own errors, so a failure while writing can leave a
				// shorter file. While this handle is open, a reader opening with FileShare.Read,
				// as InternalLoad does, is refused with an IOException, the case Load retries on.
				using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
				{
					PerformSave(stream, bExportUnchangedProperties);
				}
			}
			finally
			{
				m_temporaryExcludedFolderDiffPaths = origFolderDiffExcludedPaths;
			}
		}

		/// <summary>
		/// Starts from a new instance, whose initializers supply fresh lists and no handlers, then
		/// copies the settings through CopyFrom. The clone owns its own lists and starts with no
		/// wildcard cache.
		/// </summary>
		public SettingsData Clone()
		{
			var clone = new SettingsData();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Drops only the wildcard matcher cache. GetExcludedWildcards rebuilds it from the current
		/// lists on its next call.
		/// </summary>
		public void ClearCaches()
		{
			m_wildcardsCache = null;
		}

		/// <summary>
		/// Copies s_defaults over this object, Location and list contents included, then drops the
		/// wildcard cache so it is rebuilt from the new lists. No PropertyChanged is raised here.
		/// </summary>
		public void SetDefaults()
		{
			CopyFrom(s_defaults);
			ClearCaches();
		}

		/// <summary>
		/// Builds a new settings object from disk. A writable file next to the executable wins and
		/// sets Location to Exe. If that file is read-only, the AppData file is read when it
		/// exists, otherwise the read-only one, and Location stays AppData. With no file at all,
		/// the defaults are used.
		/// </summary>
		public static SettingsData Load()
		{
			var loadLocation = SaveLocation.AppData;
			
			// If we failed to read the settings, we rety 10 times, with 100ms delay, incase the settings file was just saved
			int count = 0;
			while (true)
			{
				try
				{
					var settings = new SettingsData();

					var exe = GetSettingsFilePath(SaveLocation.Exe);
					var appdata = GetSettingsFilePath(SaveLocation.AppData);

					if (File.Exists(exe))
					{
						if (CanWriteToFile(exe))
						{
							loadLocation = SaveLocation.Exe;
							settings.InternalLoad(exe, true);
						}
						else // If exe config is read only, we save to appdata instead
						{
							// Even when the read-only executable-folder file is the one read,
							// Location remains AppData, so the next Save writes an AppData file
							// seeded with these values.
							if (File.Exists(appdata))
								settings.InternalLoad(appdata, true);
							else
								settings.InternalLoad(exe, true);
						}
					}
					else if (File.Exists(appdata))
					{
						settings.InternalLoad(appdata, true);
					}
					else
					{
						// The new instance already holds the initializer values, so this mostly
						// resets the wildcard cache and copies the defaults' lists.
						settings.SetDefaults();
					}
					// This replaces any Location value read from the file. The property raises
					// PropertyChanged, but a new object has no handlers yet.
					settings.Location = loadLocation;
					return settings;
				}
				catch (Exception e)
				{
					// This might mean the file is mid-saving from another process, so we retry
					if (count < 10 && e.GetType() == typeof(IOException))
					{
						// The exact-type test retries only a plain IOException, such as the
						// sharing violation while another process writes the file. Subclasses such
						// as FileNotFoundException go to the defaults branch. With count running
						// from 0 to 10, Load makes at most eleven attempts and sleeps ten times.
						count++;
 
						Thread.Sleep(100);
					}
					else
					{
						// Once the retries run out, or on any other exception, the caller gets a
						// default instance. loadLocation may already be Exe if an earlier attempt
						// set it before failing.
						var settings = new SettingsData();
						settings.Location = loadLocation;
						return settings;
					}
				}
			}
		}

		/// <summary>
		/// Reads a file into this existing object without resetting it. Scalars present in the file
		/// overwrite current values, list lines are appended to the current lists, and everything
		/// absent stays as it was. Open errors are swallowed, and neither events nor a cache reset
		/// happen here.
		/// </summary>
		public void Import(string filename)
		{
			InternalLoad(filename);
		}
		
		/// <summary>
		/// LoadInProgress is true only while the file is read and is reset in finally, even when
		/// opening the file throws. PerformLoad's error text is dropped here. Errors opening the
		/// file are swallowed unless bThrowErrors is set, which Load uses to retry.
		/// </summary>
		private void InternalLoad(string filename, bool bThrowErrors = false)
		{
			LoadInProgress = true;
			try
			{
				// FileShare.Read admits other readers but fails while another handle has the file
				// open for writing, as InternalSave does. That sharing violation arrives as an
				// IOException.
				using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					// PerformLoad catches its own parse and read errors, so only a failure to open
					// the file can reach the catch below.
					PerformLoad(stream, out string error);
				}
			}
			catch (Exception) when (!bThrowErrors)
			{
				// ignore
			}
			finally
			{
				LoadInProgress = false;
			}
		}

		/// <summary>
		/// Assigns one field from one name/value pair. The switch key is name.FNV1aLower(), so a
		/// case value has to be computed with that same function when a key is added or renamed. A
		/// name matching no case is ignored. A key repeated in a file leaves the last value for a
		/// scalar but adds every line for a list.
		/// </summary>
		private void LoadSetting(ReadOnlySpan<char> name, ReadOnlySpan<char> value)
		{
			switch (name.FNV1aLower())
			{
			case 750682064: m_useTabs = ParseBool(value); break;
			// Enum.TryParse here is case-sensitive and, for an unknown name, writes the enum's
			// zero value rather than keeping the current one.
			case 200649126: Enum.TryParse(value.ToString(), out m_location); break;
			// int.Parse throws on malformed text. PerformLoad catches the exception and stops
			// reading, so lines after a bad number are not applied, while those before it remain
			// applied.
			case 1997828175: m_defaultEncoding = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); break;
			case 662559276: m_useThreading = ParseBool(value); break;
			case 40612356: m_alwaysOnTop = ParseBool(value); break;
			case 3836115817: m_leftPathFromAppArgument = value.ToString(); break;
			case 3294327394: m_rightPathFromAppArgument = value.ToString(); break;
			case 1704151961: m_windowIsMaximized = ParseBool(value); break;
			case 2639604713: m_saveWindowSizeAndPosition = ParseBool(value); break;
			// Floats accept a sign, a decimal point, an exponent and, through AllowThousands, ','
			// group separators under the invariant culture, so "1,200.5" reads as 1200.5.
			case 1078621388: m_windowPosLeft = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 1827252048: m_windowPosTop = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 2125010343: m_windowWidth = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 1204674346: m_windowHeight = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 942904018: m_splitterWidth = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 697615601: m_splitterPosition = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 3520189599: m_showToolbar = ParseBool(value); break;
			case 834272639: m_showStatusbar = ParseBool(value); break;
			case 3713089643: m_showViewPane = ParseBool(value); break;
			case 3683149839: m_toolbarOnMenuBar = ParseBool(value); break;
			case 2594703613: m_showWhitespaceCharacters = ParseBool(value); break;
			case 3153393723: m_showWhitespaceCharactersInDiffPane = ParseBool(value); break;
			case 3095375894: m_insertSpacesInsteadOfTabs = ParseBool(value); break;
			case 888166219: m_fontIsBold = ParseBool(value); break;
			case 896050621: m_alwaysCycleToNextTab = ParseBool(value); break;
			case 2174258844: m_linesSlidingDistanceHint = ParseBool(value); break;
			case 2121976124: m_toolbarTextLabels = ParseBool(value); break;
			case 4066750090: m_showFilesIdenticalDialog = ParseBool(value); break;
			case 634009459: m_ignoreWhitespaceLengthChanges = ParseBool(value); break;
			case 3299045579: m_caseSensitive = ParseBool(value); break;
			case 1006096502: m_ignoreAddedBlankLines = ParseBool(value); break;
			case 3287657790: m_useNodeSliding = ParseBool(value); break;
			case 1664180418: m_maxLineByLineChangeComparisons = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); break;
			case 829960547: m_stringCharacterSliding = ParseBool(value); break;
			case 2472055378: m_fixLineSplitters = ParseBool(value); break;
			case 2596597220: m_createChangedEdits = ParseBool(value); break;
			case 2841798558: m_postCreateChangedEdits = ParseBool(value); break;
			// String values arrive trimmed and are never empty, because PerformLoad skips lines
			// with nothing after the colon.
			case 2938947243: m_delimiters = value.ToString(); break;
			case 3684790535: m_useSyntaxColors = ParseBool(value); break;
			case 2370012132: m_notificationAnimation = ParseBool(value); break;
			case 3553017501: m_lockScrolling = ParseBool(value); break;
			case 4176557599: m_syntaxHighlightChangedEdits = ParseBool(value); break;
			case 3156608958: m_syntaxHighlightOnlyInXEdits = ParseBool(value); break;
			case 2698895200: m_defaultSyntaxHighlighter = value.ToString(); break;
			case 3706459223: m_thumbScrollLeft = ParseBool(value); break;
			case 4265254022: m_thumbScrollWidth = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); break;
			case 1898174901: m_thumbnailBackgroundFade = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 30691133: m_overrideDefaultWindowColor = ParseBool(value); break;
			case 3747601611: m_groupAdjacentEdits = ParseBool(value); break;
			case 2727793367: m_showLeftLineNumbers = ParseBool(value); break;
			case 2547224842: m_showRightLineNumbers = ParseBool(value); break;
			case 1949197080: m_showRightLineNumbersToTheRight = ParseBool(value); break;
			case 750325434: m_alignFontWithPixels = ParseBool(value); break;
			case 1806557896: m_recentFilesCount = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); break;
			case 3290371085: m_suppressProgressDialog = ParseBool(value); break;
			case 3898618853: m_tabSize = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); break;
			case 659427984: m_font = value.ToString(); break;
			case 684013793: m_fontSize = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 2780792788: m_highlightLineWithCaret = ParseBool(value); break;
			case 437697706: m_selectionHighlightingInThumbnail = ParseBool(value); break;
			case 2357832649: m_selectionHighlightingInText = ParseBool(value); break;
			case 3127134305: m_selectionHighlightingSeparation = ParseBool(value); break;
			case 1733849779: m_selectionHighlightingIgnoreCase = ParseBool(value); break;
			case 1822568616: m_selectionHighlightingWholeWord = ParseBool(value); break;
			case 1227145238: m_selectionHighlightingOnSelectionChanged = ParseBool(value); break;
			case 2164725343: Enum.TryParse(value.ToString(), out m_fileChangedOnDiskSetting); break;
			case 3927822265: m_fileChangedOnDiskTooltipShown = ParseBool(value); break;
			case 3143028040: Enum.TryParse(value.ToString(), out m_stringDiffMode); break;
			case 3913636591: Enum.TryParse(value.ToString(), out m_lineDiffMode); break;
			case 1733570568: m_usePercentageDistancePenalty = ParseBool(value); break;
			case 1244294088: m_tmpDevFlipFeature = ParseBool(value); break;
			case 3679987401: m_debugDiffing = ParseBool(value); break;
			case 3130745950: m_goToFirstDiffOnLoad = ParseBool(value); break;
			case 1116016120: m_closingLastTabCloseApp = ParseBool(value); break;
			case 2017299695: m_maxTabHeaderWidth = int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); break;
			case 2241191155: m_showDiffCountOnTabHeader = ParseBool(value); break;
			case 502189514: Enum.TryParse(value.ToString(), out m_tabHeaderStyle); break;
			case 1592284586: m_tabIcons = ParseBool(value); break;
			case 709036730: m_folderDiffUseIgnoreFiles = ParseBool(value); break;
			case 1812473266: m_folderDiffShowOverwritePrompt = ParseBool(value); break;
			case 1741238994: m_folderDiffShowDeletePrompt = ParseBool(value); break;
			case 1860181215: Enum.TryParse(value.ToString(), out m_folderDiffMethod); break;
			// List keys append one entry per line, so three such lines in a file give three
			// entries in file order.
			case 4269927356: m_excludedFolderDiffPaths.Add(value.ToString()); break;
			case 946623231: m_temporaryExcludedFolderDiffPaths.Add(value.ToString()); break;
			case 580706537: m_sortLinesAlphabetically = ParseBool(value); break;
			case 2166200762: m_sortLinesIgnoreCharacterCasing = ParseBool(value); break;
			case 37464067: m_sortLinesIgnoreWhitespace = ParseBool(value); break;
			case 1035241426: m_sortLinesReverseSorting = ParseBool(value); break;
			case 3014097176: m_sortLinesRemoveEmptyLines = ParseBool(value); break;
			case 3889744008: m_sortLinesRemoveDuplicateLines = ParseBool(value); break;
			case 1861315551: m_escapeClosesDiffTab = ParseBool(value); break;
			case 789445420: m_escapeClosesFolderDiff = ParseBool(value); break;
			case 3342167219: Enum.TryParse(value.ToString(), out m_customCommandsLocation); break;
			case 3327084225: m_highlightingCache.Add(value.ToString()); break;
			case 3437683197: m_recentLeftPaths.Add(value.ToString()); break;
			case 3153314640: m_recentRightPaths.Add(value.ToString()); break;
			case 1279435745: m_recentLeftFolderPaths.Add(value.ToString()); break;
			case 2342781756: m_recentRightFolderPaths.Add(value.ToString()); break;
			case 548778814: m_recentDiffPathsInternal.Add(value.ToString()); break;
			case 3582407107: m_customSyntaxHighlightingBindings.Add(value.ToString()); break;
			case 3899412932: m_customCommands.Add(value.ToString()); break;
			// ParseColor throws on non-hex text, which, like a bad number, ends the load at that
			// line.
			case 727013168: m_backgroundColor = ParseColor(value); break;
			case 1244254369: m_textColor = ParseColor(value); break;
			case 586652942: m_whitespaceCharacterColor = ParseColor(value); break;
			case 3393128521: m_addLineColor = ParseColor(value); break;
			case 574316158: m_removeLineColor = ParseColor(value); break;
			case 1906688062: m_changeLineColor = ParseColor(value); break;
			case 416977253: m_editedLineColor = ParseColor(value); break;
			case 3776855469: m_forcedLineColor = ParseColor(value); break;
			case 4089573567: m_changeCharacterColor = ParseColor(value); break;
			case 2467723880: m_selectionColor = ParseColor(value); break;
			case 2764361095: m_selectionForegroundColor = ParseColor(value); break;
			case 2131843526: m_selectionHighlightColor = ParseColor(value); break;
			case 1474383169: m_selectionHighlightForegroundColor = ParseColor(value); break;
			case 3695759639: m_selectionHighlightColorInThumb = ParseColor(value); break;
			case 1219027444: m_errorColor = ParseColor(value); break;
			case 1313862409: m_splitterColor = ParseColor(value); break;
			case 179767953: m_selectedEditBorderColor = ParseColor(value); break;
			case 3601441528: m_windowBackgroundColor = ParseColor(value); break;
			case 4267421353: m_windowTextColor = ParseColor(value); break;
			case 581692642: m_hoveredTabColor = ParseColor(value); break;
			case 3132423282: m_thumbViewIndicatorColor = ParseColor(value); break;
			case 4069440282: m_invalidPathBackgroundColor = ParseColor(value); break;
			case 2765779555: m_thumbColorStrength = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 3295712469: m_autoRediffMinTime = float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture); break;
			case 1280117970: Enum.TryParse(value.ToString(), out m_tagChangesOptions); break;
			case 2825392240: m_tagChangesLastStartTag = value.ToString(); break;
			case 1468732583: m_tagChangesLastEndTag = value.ToString(); break;
			}
		}

		// Can use a string splitter instead so this can be embedded within a file as well possibly (for .diffs file loading)
		public bool PerformLoad(Stream stream, out string error)
		{
			var prevCulture = CultureInfo.CurrentCulture;
			// Returns true once the stream has been read to the end, even if no line matched a
			// setting. On any exception it returns false with the exception text in error, and
			// every setting applied before the failing line is kept.
			error = string.Empty;
			try
			{
				// Set the culture so numbers don't add locale formatting
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;


				using (var sr = new LinesReader(stream))
				{
					while (sr.ReadLine(out var line))
					{
						// Empty lines are skipped. Other lines are trimmed before the colon
						// search, so surrounding whitespace does not count toward the name or the
						// value.
						if (line.Length != 0)
						{
							line = line.Trim();

							// Only the first ':' separates name from value, so "RecentLeftPaths:
							// C:\a.txt" gives the name "RecentLeftPaths" and the value "C:\a.txt".
							// Because the line is already trimmed, sep >= 1 ensures a non-empty
							// name and sep < Length - 1 a non-empty value. "Font:" is skipped and
							// the current font is kept.
							int sep = line.IndexOf(':');
							if (sep >= 1 && sep < line.Length - 1)
							{
								var name = line.Slice(0, sep).Trim();
								var value = line.Slice(sep + 1).Trim();
								LoadSetting(name, value);
							}
						}
					}
				}

				// Reaching here means every line was handled or skipped without an exception.
				return true;
			}
			catch (Exception e)
			{
				error = e.ToString();
				return false;
			}
			finally
			{
				CultureInfo.CurrentCulture = prevCulture;
			}
		}

		/// <summary>
		/// Turns "#RRGGBB" or "#AARRGGBB" text into a colour, and six or fewer digits give full
		/// opacity. Example: "#102030" leaves the six digits "102030", so a = 255, r = 0x10, g =
		/// 0x20 and b = 0x30.
		/// </summary>
		public static Color ParseColor(ReadOnlySpan<char> hex)
		{
			// Skip any leading # or blankspace
			int leadingBlanks = 0;
			// Each pass drops one character while it is whitespace or '#'. leadingBlanks stays 0,
			// so every test looks at the current first character of the shrinking span.
			for (; leadingBlanks < hex.Length && char.IsWhiteSpace(hex[leadingBlanks]) || hex[leadingBlanks] == '#'; hex = hex.Slice(1)) { }

			// HexNumber allows hex digits and surrounding whitespace but no '#' or 0x prefix,
			// which is why those are removed above. Eight digits beyond int's positive range parse
			// as a negative value without error; more than eight digits throw.
			int val = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			byte a, r, g, b;
			// Alpha is read only when more than six digits remain. With "FF000000", val is
			// negative, val >> 24 is -1 because the shift is arithmetic, and the byte cast gives
			// 255.
			if (hex.Length > 6)
				a = (byte)(val >> 24);
			else
				a = 255;
			r = (byte)((val >> 16) & 0xff);
			g = (byte)((val >> 8) & 0xff);
			b = (byte)((val >> 0) & 0xff);
			return Color.FromArgb(a, r, g, b);
		}

		/// <summary>
		/// Accepts "1" and the exact spellings "true" and "True" as true; everything else is false,
		/// including "TRUE", "yes" and an empty span. PerformSave writes bool.ToString output,
		/// "True" or "False", and both read back correctly.
		/// </summary>
		public static bool ParseBool(ReadOnlySpan<char> value)
		{
			if (value.Length == 1)
			{
				// A single character counts as true only when it is '1'; "0" or any other
				// character gives false.
				return value[0] == '1' ? true : false;
			}
			else if (value.Length == 4)
			{
				// Cut down on allocs which unfortunately .tolower calls
				if (value.SequenceEqual("true") || value.SequenceEqual("True"))
					return true;
				else
					return false;
			}
			// Any length other than 1 or 4 ends here as false, which covers the five-letter
			// "False".
			return false;
		}

		/// <summary>
		/// Folds every diff-affecting setting into one 64-bit Hasher value, in a fixed order. The
		/// inputs are booleans, integers, the delimiter characters and byte casts of the two mode
		/// enums. A setting that should force a rediff when changed needs its own h.Add call here.
		/// </summary>
		public ulong GetNeedRediffHash()
		{
			var h = new Hasher();
			h.Add(UseThreading);
			h.Add(SuppressProgressDialog);
			h.Add(IgnoreWhitespaceLengthChanges);
			h.Add(IgnoreAddedBlankLines);
			h.Add(CaseSensitive);
			h.Add(Delimiters.AsSpan());
			h.Add((byte)StringDiffMode);
			h.Add((byte)LineDiffMode);
			h.Add(UseNodeSliding);
			h.Add(StringCharacterSliding);
			h.Add(FixLineSplitters);
			h.Add(CreateChangedEdits);
			h.Add(TabSize); // Worst case, we might do another rediff if this changed but we changed tabsize back, not a big deal
			h.Add(UsePercentageDistancePenalty);
			h.Add(DebugDiffing);
			h.Add(TmpDevFlipFeature);
			h.Add(PostCreateChangedEdits);
			h.Add(LinesSlidingDistanceHint);
			h.Add(MaxLineByLineChangeComparisons);
			return h.Finalize64();
		}

		/// <summary>
		/// Compares the two instances' hashes instead of their fields, so it returns true when any
		/// hashed setting differs. Settings left out of GetNeedRediffHash, such as colours or
		/// FolderDiffMethod, never make it true.
		/// </summary>
		public bool NeedReDiff(SettingsData other)
		{
			var h1 = GetNeedRediffHash();
			var h2 = other.GetNeedRediffHash();
			return h1 != h2;
		}

		/// <summary>
		/// Writes the diff options into an existing DiffRules. Plain values are copied across, and
		/// five options become DifferFeatures bits that are set or cleared one by one. Bits this
		/// method does not handle keep whatever value the rules object already had.
		/// </summary>
		public void UpdateDiffRules(DiffRules rules)
		{
			rules.IgnoreWhitespaceLengthChanges = IgnoreWhitespaceLengthChanges;
			rules.CaseSensitive = CaseSensitive;
			rules.IgnoreAddedBlankLines = IgnoreAddedBlankLines;
			rules.Delimiters = Delimiters;
			rules.StringDiffMode = StringDiffMode;
			rules.LineDiffMode = LineDiffMode;
			rules.UseThreading = UseThreading;
			rules.TmpDevFlipFeature = TmpDevFlipFeature;
			rules.DebugDiffing = DebugDiffing;
			// The sliding-distance option goes into a field named LinesLCSDistanceHint on the
			// rules object.
			rules.LinesLCSDistanceHint = LinesSlidingDistanceHint;
			rules.FolderDiffMethod = FolderDiffMethod;
			rules.MaxLineByLineChangeComparisons = MaxLineByLineChangeComparisons;

			// Features mask
			if (PostCreateChangedEdits) rules.Features |= DifferFeatures.NewEditCreationPostSliding; else rules.Features &= ~DifferFeatures.NewEditCreationPostSliding;
			// Example: with UsePercentageDistancePenalty false, Features &=
			// ~PercentageDistancePenalty clears only that bit and leaves the others as they were.
			if (UsePercentageDistancePenalty) rules.Features |= DifferFeatures.PercentageDistancePenalty; else rules.Features &= ~DifferFeatures.PercentageDistancePenalty;
			if (UseNodeSliding) rules.Features |= DifferFeatures.NodeSlidingAdjustment; else rules.Features &= ~DifferFeatures.NodeSlidingAdjustment;
			// StringCharacterSliding is a plain property on the rules rather than a feature bit,
			// although GetNeedRediffHash still includes it.
			rules.StringCharacterSliding = StringCharacterSliding;
			if (FixLineSplitters) rules.Features |= DifferFeatures.LineSplitterFixing; else rules.Features &= ~DifferFeatures.LineSplitterFixing;
			if (CreateChangedEdits) rules.Features |= DifferFeatures.NewEditCreation; else rules.Features &= ~DifferFeatures.NewEditCreation;
		}

		/// <summary>
		/// Reassigns the colour options through their properties, so each one that actually changes
		/// raises PropertyChanged. It also turns OverrideDefaultWindowColor on and sets
		/// ThumbColorStrength. Settings it does not assign, such as ForcedLineColor and
		/// ThumbnailBackgroundFade, keep their current values.
		/// </summary>
		public void ResetColorSettings()
		{
			BackgroundColor = ParseColor("#FFFFFF");
			TextColor = ParseColor("#000000");
			WhitespaceCharacterColor = ParseColor("#A7A7A7");
			AddLineColor = ParseColor("#C6DBB7");
			RemoveLineColor = ParseColor("#F1BCB6");
			ChangeLineColor = ParseColor("#DCE1ED");
			EditedLineColor = ParseColor("#89BDE0");
			ChangeCharacterColor = ParseColor("#95C4E3");
			SelectionColor = SystemColors.HighlightColor;
			SelectionForegroundColor = SystemColors.HighlightTextColor;
			SelectionHighlightColor = ParseColor("#FF79FF");
			SelectionHighlightColorInThumb = ParseColor("#E600E6");
			SelectionHighlightForegroundColor = Colors.White;
			// An eight-digit literal, so ParseColor takes alpha from its first two digits. The
			// result is not the field's initial Colors.Red, so PerformSave writes this colour to
			// the file after a reset.
			ErrorColor = ParseColor("#FFFF3D3D");
			SelectedEditBorderColor = Colors.Black;
			InvalidPathBackgroundColor = ParseColor("#FF9D9D");

			// Compatible colors
			OverrideDefaultWindowColor = true;
			// One colour value is shared by the window background and the splitter.
			var c = ParseColor("#E4E4E4");
			WindowBackgroundColor = c;
			WindowTextColor = SystemColors.ControlTextColor;
			HoveredTabColor = ParseColor("#CEE4EB");
			ThumbViewIndicatorColor = ParseColor("#2233FF");
			SplitterColor = c;
			ThumbColorStrength = 1.2f;
		}

		public void Debug()
		{
		}


		/// <summary>
		/// Copies the settings fields from source without raising events or clearing the wildcard
		/// cache. Scalars, strings and colours are assigned directly. Each list is cleared and
		/// refilled in place, or created if null, so this object keeps its own list instances and
		/// later edits to source's lists do not show here.
		/// </summary>
		public void CopyFrom(SettingsData source)
		{
			m_useTabs = source.m_useTabs;
			m_location = source.m_location;
			m_defaultEncoding = source.m_defaultEncoding;
			m_useThreading = source.m_useThreading;
			m_alwaysOnTop = source.m_alwaysOnTop;
			m_leftPathFromAppArgument = source.m_leftPathFromAppArgument;
			m_rightPathFromAppArgument = source.m_rightPathFromAppArgument;
			m_windowIsMaximized = source.m_windowIsMaximized;
			m_saveWindowSizeAndPosition = source.m_saveWindowSizeAndPosition;
			m_windowPosLeft = source.m_windowPosLeft;
			m_windowPosTop = source.m_windowPosTop;
			m_windowWidth = source.m_windowWidth;
			m_windowHeight = source.m_windowHeight;
			m_splitterWidth = source.m_splitterWidth;
			m_splitterPosition = source.m_splitterPosition;
			m_showToolbar = source.m_showToolbar;
			m_showStatusbar = source.m_showStatusbar;
			m_showViewPane = source.m_showViewPane;
			m_toolbarOnMenuBar = source.m_toolbarOnMenuBar;
			m_showWhitespaceCharacters = source.m_showWhitespaceCharacters;
			m_showWhitespaceCharactersInDiffPane = source.m_showWhitespaceCharactersInDiffPane;
			m_insertSpacesInsteadOfTabs = source.m_insertSpacesInsteadOfTabs;
			m_fontIsBold = source.m_fontIsBold;
			m_alwaysCycleToNextTab = source.m_alwaysCycleToNextTab;
			m_linesSlidingDistanceHint = source.m_linesSlidingDistanceHint;
			m_toolbarTextLabels = source.m_toolbarTextLabels;
			m_showFilesIdenticalDialog = source.m_showFilesIdenticalDialog;
			m_ignoreWhitespaceLengthChanges = source.m_ignoreWhitespaceLengthChanges;
			m_caseSensitive = source.m_caseSensitive;
			m_ignoreAddedBlankLines = source.m_ignoreAddedBlankLines;
			m_useNodeSliding = source.m_useNodeSliding;
			m_maxLineByLineChangeComparisons = source.m_maxLineByLineChangeComparisons;
			m_stringCharacterSliding = source.m_stringCharacterSliding;
			m_fixLineSplitters = source.m_fixLineSplitters;
			m_createChangedEdits = source.m_createChangedEdits;
			m_postCreateChangedEdits = source.m_postCreateChangedEdits;
			m_delimiters = source.m_delimiters;
			m_useSyntaxColors = source.m_useSyntaxColors;
			m_notificationAnimation = source.m_notificationAnimation;
			m_lockScrolling = source.m_lockScrolling;
			m_syntaxHighlightChangedEdits = source.m_syntaxHighlightChangedEdits;
			m_syntaxHighlightOnlyInXEdits = source.m_syntaxHighlightOnlyInXEdits;
			m_defaultSyntaxHighlighter = source.m_defaultSyntaxHighlighter;
			m_thumbScrollLeft = source.m_thumbScrollLeft;
			m_thumbScrollWidth = source.m_thumbScrollWidth;
			m_thumbnailBackgroundFade = source.m_thumbnailBackgroundFade;
			m_overrideDefaultWindowColor = source.m_overrideDefaultWindowColor;
			m_groupAdjacentEdits = source.m_groupAdjacentEdits;
			m_showLeftLineNumbers = source.m_showLeftLineNumbers;
			m_showRightLineNumbers = source.m_showRightLineNumbers;
			m_showRightLineNumbersToTheRight = source.m_showRightLineNumbersToTheRight;
			m_alignFontWithPixels = source.m_alignFontWithPixels;
			m_recentFilesCount = source.m_recentFilesCount;
			m_suppressProgressDialog = source.m_suppressProgressDialog;
			m_tabSize = source.m_tabSize;
			m_font = source.m_font;
			m_fontSize = source.m_fontSize;
			m_highlightLineWithCaret = source.m_highlightLineWithCaret;
			m_selectionHighlightingInThumbnail = source.m_selectionHighlightingInThumbnail;
			m_selectionHighlightingInText = source.m_selectionHighlightingInText;
			m_selectionHighlightingSeparation = source.m_selectionHighlightingSeparation;
			m_selectionHighlightingIgnoreCase = source.m_selectionHighlightingIgnoreCase;
			m_selectionHighlightingWholeWord = source.m_selectionHighlightingWholeWord;
			m_selectionHighlightingOnSelectionChanged = source.m_selectionHighlightingOnSelectionChanged;
			m_fileChangedOnDiskSetting = source.m_fileChangedOnDiskSetting;
			m_fileChangedOnDiskTooltipShown = source.m_fileChangedOnDiskTooltipShown;
			m_stringDiffMode = source.m_stringDiffMode;
			m_lineDiffMode = source.m_lineDiffMode;
			m_usePercentageDistancePenalty = source.m_usePercentageDistancePenalty;
			m_tmpDevFlipFeature = source.m_tmpDevFlipFeature;
			m_debugDiffing = source.m_debugDiffing;
			m_goToFirstDiffOnLoad = source.m_goToFirstDiffOnLoad;
			m_closingLastTabCloseApp = source.m_closingLastTabCloseApp;
			m_maxTabHeaderWidth = source.m_maxTabHeaderWidth;
			m_showDiffCountOnTabHeader = source.m_showDiffCountOnTabHeader;
			m_tabHeaderStyle = source.m_tabHeaderStyle;
			m_tabIcons = source.m_tabIcons;
			m_folderDiffUseIgnoreFiles = source.m_folderDiffUseIgnoreFiles;
			m_folderDiffShowOverwritePrompt = source.m_folderDiffShowOverwritePrompt;
			m_folderDiffShowDeletePrompt = source.m_folderDiffShowDeletePrompt;
			m_folderDiffMethod = source.m_folderDiffMethod;
			// The null branches matter only if a list property was assigned null. Otherwise the
			// existing list object is reused, so code bound to it sees the new contents.
			if (m_excludedFolderDiffPaths == null)
				m_excludedFolderDiffPaths = new List<string>();
			else
				m_excludedFolderDiffPaths.Clear();
			m_excludedFolderDiffPaths.AddRange(source.m_excludedFolderDiffPaths);
			if (m_temporaryExcludedFolderDiffPaths == null)
				m_temporaryExcludedFolderDiffPaths = new List<string>();
			else
				m_temporaryExcludedFolderDiffPaths.Clear();
			m_temporaryExcludedFolderDiffPaths.AddRange(source.m_temporaryExcludedFolderDiffPaths);
			m_sortLinesAlphabetically = source.m_sortLinesAlphabetically;
			m_sortLinesIgnoreCharacterCasing = source.m_sortLinesIgnoreCharacterCasing;
			m_sortLinesIgnoreWhitespace = source.m_sortLinesIgnoreWhitespace;
			m_sortLinesReverseSorting = source.m_sortLinesReverseSorting;
			m_sortLinesRemoveEmptyLines = source.m_sortLinesRemoveEmptyLines;
			m_sortLinesRemoveDuplicateLines = source.m_sortLinesRemoveDuplicateLines;
			m_escapeClosesDiffTab = source.m_escapeClosesDiffTab;
			m_escapeClosesFolderDiff = source.m_escapeClosesFolderDiff;
			m_customCommandsLocation = source.m_customCommandsLocation;

			if (m_highlightingCache == null)
				m_highlightingCache = new List<string>();
			else
				m_highlightingCache.Clear();
			m_highlightingCache.AddRange(source.m_highlightingCache);

			if (m_recentLeftPaths == null)
				m_recentLeftPaths = new List<string>();
			else
				m_recentLeftPaths.Clear();
			m_recentLeftPaths.AddRange(source.m_recentLeftPaths);
			
			if (m_recentRightPaths == null)
				m_recentRightPaths = new List<string>();
			else
				m_recentRightPaths.Clear();
			m_recentRightPaths.AddRange(source.m_recentRightPaths);
			
			if (m_recentLeftFolderPaths == null)
				m_recentLeftFolderPaths = new List<string>();
			else
				m_recentLeftFolderPaths.Clear();
			m_recentLeftFolderPaths.AddRange(source.m_recentLeftFolderPaths);
			
			if (m_recentRightFolderPaths == null)
				m_recentRightFolderPaths = new List<string>();
			else
				m_recentRightFolderPaths.Clear();
			m_recentRightFolderPaths.AddRange(source.m_recentRightFolderPaths);
			
			if (m_recentDiffPathsInternal == null)
				m_recentDiffPathsInternal = new List<string>();
			else
				m_recentDiffPathsInternal.Clear();
			m_recentDiffPathsInternal.AddRange(source.m_recentDiffPathsInternal);

			if (m_customSyntaxHighlightingBindings == null)
				m_customSyntaxHighlightingBindings = new List<string>();
			else
				m_customSyntaxHighlightingBindings.Clear();
			m_customSyntaxHighlightingBindings.AddRange(source.m_customSyntaxHighlightingBindings);

			if (m_customCommands == null)
				m_customCommands = new List<string>();
			else
				m_customCommands.Clear();
			m_customCommands.AddRange(source.m_customCommands);

			m_backgroundColor = source.m_backgroundColor;
			m_textColor = source.m_textColor;
			m_whitespaceCharacterColor = source.m_whitespaceCharacterColor;
			m_addLineColor = source.m_addLineColor;
			m_removeLineColor = source.m_removeLineColor;
			m_changeLineColor = source.m_changeLineColor;
			m_editedLineColor = source.m_editedLineColor;
			m_forcedLineColor = source.m_forcedLineColor;
			m_changeCharacterColor = source.m_changeCharacterColor;
			m_selectionColor = source.m_selectionColor;
			m_selectionForegroundColor = source.m_selectionForegroundColor;
			m_selectionHighlightColor = source.m_selectionHighlightColor;
			m_selectionHighlightForegroundColor = source.m_selectionHighlightForegroundColor;
			m_selectionHighlightColorInThumb = source.m_selectionHighlightColorInThumb;
			m_errorColor = source.m_errorColor;
			m_splitterColor = source.m_splitterColor;
			m_selectedEditBorderColor = source.m_selectedEditBorderColor;
			m_windowBackgroundColor = source.m_windowBackgroundColor;
			m_windowTextColor = source.m_windowTextColor;
			m_hoveredTabColor = source.m_hoveredTabColor;
			m_thumbViewIndicatorColor = source.m_thumbViewIndicatorColor;
			m_invalidPathBackgroundColor = source.m_invalidPathBackgroundColor;
			m_thumbColorStrength = source.m_thumbColorStrength;
			m_autoRediffMinTime = source.m_autoRediffMinTime;
			m_tagChangesOptions = source.m_tagChangesOptions;
			m_tagChangesLastStartTag = source.m_tagChangesLastStartTag;
			m_tagChangesLastEndTag = source.m_tagChangesLastEndTag;
		}
		
		/// <summary>
		/// A pristine instance built from the field initializers. PerformSave compares against it
		/// to decide what to write, and SetDefaults copies from it. It is built when the class is
		/// first initialized, so the system colours in it reflect that moment.
		/// </summary>
		private static readonly SettingsData s_defaults = new SettingsData();
	}
}
