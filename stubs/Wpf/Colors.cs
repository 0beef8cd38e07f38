// Stand-in for WPF's System.Windows.Media.Colors, which does not run on Linux: the named colours
// that the settings use.
namespace System.Windows.Media
{
	public static class Colors
	{
		public static Color White => Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
		public static Color Black => Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
		public static Color Red => Color.FromArgb(0xFF, 0xFF, 0x00, 0x00);
	}
}
