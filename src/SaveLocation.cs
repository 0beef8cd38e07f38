/*
 * Names the two save-location choices, Exe and AppData.
 */
namespace Diffinity;

public enum SaveLocation
{
	Exe,
	AppData
}
