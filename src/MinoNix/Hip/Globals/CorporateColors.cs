/*
 * Three shared read-only text colours, one each for error, warning and information messages.
 */
using System.Drawing;

namespace MinoNix.Hip.Globals
{
	public static class CorporateColors
	{
		public static readonly Color TextError = Color.Firebrick;
		public static readonly Color TextWarning = Color.DarkOrange;
		public static readonly Color TextInformation = Color.DarkGreen;
	}
}
