/*
 * Draws its Text as a row of seven-segment digits. OnPaint turns the text into places, each an
 * 8-bit mask whose low bits pick segments through the Glyphs/Masks pair and whose bit 7 is the
 * decimal point. It then splits the width into equal cells and fills one rectangle per lit bit.
 * Every property setter and each text change call Invalidate, so any change repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Shows its Text as seven-segment digits: 0-9, '-', 'E', 'r' and blanks; a '.' or ',' lights
	/// the decimal point of the digit before it. The text is right-aligned on Digits places and
	/// drawn in AlarmColor while Alarm is set.
	/// </summary>
	public class SevenSegmentNumber : Control
	{
		// Segments a..g are bits 0..6: a top, b top right, c bottom right, d bottom, e bottom left,
		// f top left, g middle.
		private const string Glyphs = "0123456789-Er";
		/// <summary>
		/// Masks runs parallel to Glyphs: a character's mask sits at the same index as that
		/// character in Glyphs.
		/// </summary>
		private static readonly int[] Masks = { 0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F, 0x40, 0x79, 0x50 };

		private int digits = 4;
		private int segmentOffset = 1;
		private BorderStyle borderStyle = BorderStyle.None;
		private bool alarm;
		private Color alarmColor = Color.Red;

		public SevenSegmentNumber()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		[Category("Appearance"), DefaultValue(4), Description("Number of digit places shown.")]
		public int Digits
		{
			get { return digits; }
			set { digits = System.Math.Max(1, value); Invalidate(); }
		}

		[Category("Appearance"), DefaultValue(1), Description("Gap in pixels between adjacent segments.")]
		public int SegmentOffset
		{
			get { return segmentOffset; }
			set { segmentOffset = value; Invalidate(); }
		}

		[Category("Appearance"), DefaultValue(BorderStyle.None)]
		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; Invalidate(); }
		}

		[Category("Behavior"), DefaultValue(false), Description("If True the digits are drawn in AlarmColor.")]
		public bool Alarm
		{
			get { return alarm; }
			set { alarm = value; Invalidate(); }
		}

		[Category("Appearance"), Description("Digits color during the alarm condition.")]
		public Color AlarmColor
		{
			get { return alarmColor; }
			set { alarmColor = value; Invalidate(); }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Each place holds a segment mask; bit 7 is the decimal point.
			System.Collections.Generic.List<int> places = new System.Collections.Generic.List<int>();
			foreach (char ch in Text ?? string.Empty)
			{
				// A '.' or ',' sets bit 7 on the previous place unless that place already has its
				// point; otherwise it takes a place of its own with only the point lit. E.g. "1.5"
				// gives two places and "1..5" three. Characters not in Glyphs, such as a space,
				// give mask 0: a blank place.
				if ((ch == '.' || ch == ',') && places.Count > 0 && places[places.Count - 1] < 0x80)
					places[places.Count - 1] |= 0x80;
				else if (ch == '.' || ch == ',')
					places.Add(0x80);
				else
					places.Add(Glyphs.IndexOf(ch) < 0 ? 0 : Masks[Glyphs.IndexOf(ch)]);
			}
			// Text with more places than Digits shrinks every cell instead of being cut off.
			// Example: width 100, Digits 4 and text "12.34" give 4 places, so each cell is 25
			// pixels wide.
			int n = System.Math.Max(digits, places.Count);
			int w = ClientRectangle.Width / n;
			int h = ClientRectangle.Height - 4;
			// Segment thickness t is one eighth of the smaller of cell width and height, at least
			// 1; sw and sh are the horizontal and vertical segment lengths left after the
			// thicknesses.
			int t = System.Math.Max(1, System.Math.Min(w, h) / 8);
			int o = segmentOffset;
			int sw = w - 4 * t;
			int sh = (h - 3 * t) / 2;
			using (Brush b = new SolidBrush(alarm ? alarmColor : ForeColor))
			{
				for (int i = 0; i < places.Count; i++)
				{
					int m = places[i];
					// Places are right-aligned: with n cells and fewer places, the first n -
					// places.Count cells stay empty.
					int x = (n - places.Count + i) * w + t / 2;
					int y = 2;
					Rectangle[] seg = {
						new Rectangle(x + t + o, y, sw - 2 * o, t),
						new Rectangle(x + t + sw, y + t + o, t, sh - 2 * o),
						new Rectangle(x + t + sw, y + 2 * t + sh + o, t, sh - 2 * o),
						new Rectangle(x + t + o, y + 2 * t + 2 * sh, sw - 2 * o, t),
						new Rectangle(x, y + 2 * t + sh + o, t, sh - 2 * o),
						new Rectangle(x, y + t + o, t, sh - 2 * o),
						new Rectangle(x + t + o, y + t + sh, sw - 2 * o, t),
						new Rectangle(x + 2 * t + sw + o, y + 2 * t + 2 * sh, t, t) };
					for (int s = 0; s < 8; s++)
						if ((m & (1 << s)) != 0) e.Graphics.FillRectangle(b, seg[s]);
				}
			}
			switch (borderStyle)
			{
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Flat);
					break;
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised);
					break;
			}
		}
	}
}
