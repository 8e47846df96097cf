/*
 * Builds RTF fragments: RTFHeader opens a document with a font table and a colour table, and
 * EncodeString wraps text in style, colour and size control words. EncodePathString escapes the
 * text before handing it to EncodeString. Callers put RTFHeader() first and RTF_DOCUMENT_POST last
 * so the outer brace is balanced.
 */
namespace MinoNix.Hip.Workstation.Framework
{
	using System;
	using System.Text;

	/// <summary>
	/// Summary description for RTFEncoding.
	/// </summary>
	public class RTFEncoding
	{
		/// <summary>
		/// Values are distinct bits, so styles can be combined with |; EncodeString tests each bit,
		/// and Regular has no test, so it adds nothing.
		/// </summary>
		public enum Style 
		{
			Bold				= 0x1,
			Underline		    = 0x2,
			Regular				= 0x4,
			Strikeout			= 0x8,
			Italic				= 0x10,
		};

		/// <summary>
		/// Each value is an index into RTF_COLOURTABLE. Entry 0 is the empty default before the
		/// first semicolon, so Black=1 is red0 green0 blue0 and Blue=13 is red0 green0 blue255.
		/// </summary>
		public enum Color 
		{
			Default     = 0,
			Black		= 1,
			Maroon		= 2,
			Green		= 3,
			Olive		= 4,
			Navy		= 5,
			Purple		= 6,
			Teal		= 7,
			Gray		= 8,
			Silver		= 9,
			Red			= 10,
			Lime		= 11,
			Yellow		= 12,
			Blue		= 13,
			Fuchsia		= 14,
			Aqua		= 15,
			White		= 16,
		};

		public const string RTF_HEADER = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033";
		public const string RTF_FONTTABLE = @"{\fonttbl{\f0\fswiss\fcharset0 Arial;}{\f1\fnil\fcharset2 Symbol;}}";
		public const string RTF_COLOURTABLE = @"{\colortbl ;\red0\green0\blue0;\red128\green0\blue0;\red0\green128\blue0;\red128\green128\blue0;\red0\green0\blue128;\red128\green0\blue128;\red0\green128\blue128;\red128\green128\blue128;\red192\green192\blue192;\red255\green0\blue0;\red0\green255\blue0;\red255\green255\blue0;\red0\green0\blue255;\red255\green0\blue255;\red0\green255\blue255;\red255\green255\blue255;}";
		/// <summary>
		/// Sets colour 1, font 0 and size \fs20 (10 points) as the starting state.
		/// </summary>
		public const string RTF_DOCUMENT_PRE = @"\viewkind4\uc1\pard\cf1\f0\fs20";
		public const string RTF_DOCUMENT_POST = @"\cf0\fs17}";

		public static string RTFHeader()
		{
			System.Text.StringBuilder header = new System.Text.StringBuilder();
			header.Append(RTF_HEADER);
			header.Append(RTF_FONTTABLE);
			header.Append(RTF_COLOURTABLE);
			header.Append(RTF_DOCUMENT_PRE);
			return header.ToString();
		}

		public static string EncodeString(string text, int fontSize, Style fontStyle, Color colour)
		{
			StringBuilder sb = new StringBuilder();
			if ((fontStyle & Style.Bold) == Style.Bold)
			{
				sb.Append(@"\b");
			}

			if ((fontStyle & Style.Italic) == Style.Italic)
			{
				sb.Append(@"\i");
			}

			if ((fontStyle & Style.Strikeout) == Style.Strikeout)
			{
				sb.Append(@"\strike");
			}

			if ((fontStyle & Style.Underline) == Style.Underline)
			{
				sb.Append(@"\ul");
			}

			sb.Append(@"\f0");
			sb.Append(@"\cf" + (int)colour);
			sb.Append(@"\fs");
			// RTF sizes are in half points, so fontSize 9 gives \fs18.
			sb.Append((int)Math.Round(2.0M * fontSize));
			// The space ends the last control word; each \n in the text becomes \par, and \r is
			// left as it is.
			sb.Append(@" ");
			sb.Append(text.Replace("\n", @"\par "));
			if ((fontStyle & Style.Bold) == Style.Bold) 
			{
				sb.Append(@"\b0");
			}

			if ((fontStyle & Style.Italic) == Style.Italic) 
			{
				sb.Append(@"\i0");
			}

			if ((fontStyle & Style.Strikeout) == Style.Strikeout) 
			{
				sb.Append(@"\strike0");
			}

			if ((fontStyle & Style.Underline) == Style.Underline) 
			{
				sb.Append(@"\ulnone");
			}

			// Colour goes back to the default entry 0; the font size is not restored.
			sb.Append(@"\cf0");
			return sb.ToString();
		}

		public static string EncodePathString(string text, int fontSize, Style fontStyle, Color colour)
		{
			// Backslashes are doubled so that Windows paths are not read as RTF control words, and
			// braces are escaped so that they are not read as RTF groups. For example, C:\temp
			// becomes C:\\temp. This only suits text that has no other RTF markup.
			string encodedText = text.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
			return EncodeString(encodedText, fontSize, fontStyle, colour);
		}
	}
}
