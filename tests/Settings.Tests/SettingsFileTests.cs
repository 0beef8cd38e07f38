/*
 * Checks where SettingsData finds, saves and removes its settings file, for both the Exe location
 * beside the test binaries and the AppData location under XDG_CONFIG_HOME. The constructor points
 * that variable at a fresh temporary folder. Dispose restores the variable, deletes the Exe file
 * and removes the folder, so tests leave neither file behind. Load, Save and RemoveSettingsFile
 * are driven end to end, and the files on disk are checked afterwards.
 */
using System;
using System.IO;
using Diffinity;
using DiffCore;
using Xunit;

namespace Settings.Tests
{
	/// <summary>
	/// Everything that touches the Exe or AppData location. XDG_CONFIG_HOME points at a folder
	/// inside this test's own temporary folder, so the AppData file lands in that folder, and
	/// RemoveSettingsFile(AppData) deletes only it. All of it sits in one class so that these
	/// tests never run in parallel.
	/// </summary>
	public class SettingsFileTests : IDisposable
	{
		private readonly string m_root;
		private readonly string m_configHome;
		private readonly string m_previousConfigHome;

		public SettingsFileTests()
		{
			m_root = Path.Combine(Path.GetTempPath(), "settings-tests-" + Guid.NewGuid().ToString("N"));
			m_configHome = Path.Combine(m_root, "config");
			Directory.CreateDirectory(m_configHome);
			m_previousConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_configHome);
		}

		public void Dispose()
		{
			// The Exe file lies outside the temporary root, so it needs its own delete;
			// File.Delete does nothing when the file is absent.
			File.Delete(ExeFile);
			if (Directory.Exists(m_root))
				Directory.Delete(m_root, true);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_previousConfigHome);
		}

		private static string ExeFile => SettingsData.GetSettingsFilePath(SaveLocation.Exe);
		private static string AppDataFile => SettingsData.GetSettingsFilePath(SaveLocation.AppData);

		[Fact]
		public void GetSettingsFilePath_JoinsTheFolderOfEachLocation()
		{
			// The AppData path is the config home followed by Diffinity\diffinity.cfg, joined with
			// backslashes.
			Assert.Equal(m_configHome + @"\Diffinity\diffinity.cfg", AppDataFile);
			// Linux keeps both backslashes that AppPath and the join add, as part of the file name.
			Assert.Equal(Path.GetFullPath(AppContext.BaseDirectory) + @"\\diffinity.cfg", ExeFile);
		}

		[Fact]
		public void Load_WithoutAnyFile_GivesDefaultsSavedToAppData()
		{
			var settings = SettingsData.Load();

			// With no file in either location, Load gives the defaults and picks AppData as the
			// place to save.
			Assert.Equal(SaveLocation.AppData, settings.Location);
			Assert.Equal(10.0f, settings.FontSize);
			Assert.True(settings.UseTabs);
		}

		[Fact]
		public void Load_ReadsTheAppDataFile_AndLocationIsWhereItWasFound()
		{
			File.WriteAllText(AppDataFile, "FontSize: 14\nLocation: Exe\nUseTabs: False\n");

			var settings = SettingsData.Load();

			Assert.Equal(14.0f, settings.FontSize);
			Assert.False(settings.UseTabs);
			// The Location line in the file is not what counts: Location reports where the file
			// was found.
			Assert.Equal(SaveLocation.AppData, settings.Location);
			Assert.False(settings.LoadInProgress);
		}

		[Fact]
		public void Load_RetriesWhileAnotherWriterHoldsTheFile()
		{
			File.WriteAllText(AppDataFile, "FontSize: 14\n");
			var writer = new FileStream(AppDataFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			// The writer locks the file against all sharing for about 300 ms, so Load must keep
			// retrying until the lock is released and still read FontSize 14.
			var release = System.Threading.Tasks.Task.Delay(300).ContinueWith(t => writer.Dispose());

			var settings = SettingsData.Load();

			release.Wait();
			Assert.Equal(14.0f, settings.FontSize);
		}

		[Fact]
		public void Load_PrefersAWritableExeFile_AndSavesThere()
		{
			File.WriteAllText(AppDataFile, "FontSize: 14\n");
			File.WriteAllText(ExeFile, "FontSize: 15\n");

			var settings = SettingsData.Load();
			Assert.Equal(15.0f, settings.FontSize);
			// When both files exist the Exe one wins, and Save writes back there, leaving the
			// AppData file unchanged.
			Assert.Equal(SaveLocation.Exe, settings.Location);

			settings.TabSize = 8;
			settings.Save();
			Assert.Contains("TabSize: 8", File.ReadAllLines(ExeFile));
			Assert.Equal("FontSize: 14\n", File.ReadAllText(AppDataFile));
		}

		[Fact]
		public void Save_RunsPreSaveFirst_WritesChangedSettingsOnly_AndLoadReadsThemBack()
		{
			var settings = SettingsData.Load();
			settings.PreSave += (sender, e) => settings.FontSize = 12.5f;
			settings.WindowBackgroundColor = SettingsData.ParseColor("#80102030");

			settings.Save();

			// The PreSave handler runs before the text is written, so its 12.5 appears. Only the
			// changed settings are written, and the colour keeps its 80 alpha through save and
			// load.
			Assert.Equal(new[] { "FontSize: 12.5", "WindowBackgroundColor: #80102030" }, File.ReadAllLines(AppDataFile));
			var loaded = SettingsData.Load();
			Assert.Equal(12.5f, loaded.FontSize);
			Assert.Equal(SettingsData.ParseColor("#80102030"), loaded.WindowBackgroundColor);
		}

		[Fact]
		public void FolderDiffMethod_SurvivesSaveAndLoad()
		{
			var settings = SettingsData.Load();
			settings.FolderDiffMethod = (FolderDiffMethod)1;
			settings.Save();

			Assert.Equal((FolderDiffMethod)1, SettingsData.Load().FolderDiffMethod);
		}

		[Fact]
		public void RemoveSettingsFile_DeletesTheExeFile_OrTheWholeAppDataFolder()
		{
			File.WriteAllText(ExeFile, "FontSize: 15\n");
			SettingsData.RemoveSettingsFile(SaveLocation.Exe);
			Assert.False(File.Exists(ExeFile));

			// A fresh SettingsData saves to AppData, so this creates the file that the removal
			// below must take with it.
			new SettingsData { FontSize = 12 }.Save();
			Assert.True(File.Exists(AppDataFile));
			SettingsData.RemoveSettingsFile(SaveLocation.AppData);
			// Removing the AppData location deletes the whole Diffinity folder, not just the file.
			Assert.False(Directory.Exists(Path.GetDirectoryName(AppDataFile)));
		}
	}
}
