using System;

namespace Diffinity;

/// <summary>
/// Marks a field of SettingsData that is persisted to the settings file.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class SettingAttribute : Attribute
{
}
