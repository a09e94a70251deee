/*
 * Draws a report label's text inside its sizeable on-screen box and opens a property dialog for it
 * on double-click. The label data sits in the base class's m_controlBase and is read back through
 * the label property.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EasiReports
{
	[Serializable]
	class CLabelControl : CSizeableControl
	{
		public CLabel label
		{
			// The as-cast yields null when the stored object is not a CLabel.
			get { return m_controlBase as CLabel; }
		}

		public CLabelControl(CLabel l, CGridSettings g):base(l,g){}

		public override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			string text = label.sText;
			Font font = label.font;
			Brush textBrush = new SolidBrush(label.foreColour);
			Rectangle screenRect = ScreenRectangle;
			// Shrinks the box by one pixel per side, so a 100x20 rectangle becomes 98x18.
			screenRect.Inflate(-1, -1);

			StringFormat format = new StringFormat();

			format.FormatFlags = StringFormatFlags.NoClip;
			if (label.bRightToLeft)
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			if (label.bVerticalText)
				format.FormatFlags |= StringFormatFlags.DirectionVertical;
			format.Trimming = StringTrimming.EllipsisCharacter;
			
			format.Alignment = label.horizontalAlignment;
			format.LineAlignment = label.verticalAlignment;
			// The brush and format are disposed once DrawString returns.
			using(textBrush)
				using (format)
					pe.Graphics.DrawString(text, font, textBrush, screenRect, format);
		}

		public override void OnDoubleClick(MouseEventArgs e)
		{
			base.OnDoubleClick(e);
			ShowProperties();
		}

		public override void ShowProperties()
		{
			CDlgLabel l = new CDlgLabel(label);
			// Shown modally, so this call blocks until the dialog closes.
			l.ShowDialog();
		}
	}
}
