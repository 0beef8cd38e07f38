using System;
using System.IO;
using Diffinity;

// Loads the settings, merges the "Name: value" lines given on standard input, saves them and
// prints the saved file.
var settings = SettingsData.Load();
var path = SettingsData.GetSettingsFilePath(settings.Location);
Console.WriteLine("Settings file: " + path);

using (var input = Console.OpenStandardInput())
{
	if (!settings.PerformLoad(input, out string error))
		Console.WriteLine("Could not read the settings: " + error);
}

settings.Save();
Console.WriteLine(File.ReadAllText(path));
