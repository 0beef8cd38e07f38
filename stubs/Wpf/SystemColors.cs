// Stand-in for WPF's System.Windows.SystemColors, which does not run on Linux: fixed values of a
// default Windows palette instead of the running system's.
using System.Windows.Media;

namespace System.Windows
{
	public static class SystemColors
	{
		public static Color HighlightColor => Color.FromArgb(0xFF, 0x00, 0x78, 0xD7);
		public static Color HighlightTextColor => Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
		public static Color ControlTextColor => Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
	}
}
