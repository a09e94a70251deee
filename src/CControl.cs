/*
 * Provides the editing surface of a report designer: snapping to a grid, items that can be dragged
 * and resized, lines, data-field placeholders, and a scrolling panel that stacks one child control
 * per report section with 22-pixel bars between them. CControl wraps a CControlBase model
 * (location, size, colours) and receives paint and mouse calls from its caller, and each subclass
 * layers on one behaviour. Mouse handling is always a press/move/release sequence: OnMouseDown
 * records the drag mode and the cursor offset, OnMouseMove applies them to the model, and
 * OnMouseUp clears them. Each item keeps a CGridSettings reference that decides whether positions
 * snap. CDesignControl rebuilds its section controls from a CReport in a fixed order and resizes a
 * section when the bar below it is dragged.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.ComponentModel;

namespace EasiReports
{
	/// <summary>
	/// Grid spacing in pixels plus a show flag, serialized by hand under a version key.
	/// </summary>
	[Serializable()]
	internal class CGridSettings : ISerializable
	{
		private bool m_bShowGrid = true;
		public int X = 8;
		public int Y = 8;

		public bool bShowGrid { get { return m_bShowGrid; } set { m_bShowGrid = value; } }
		/// <summary>
		/// Read at call time, so holding Alt during a drag turns snapping off for just that mouse
		/// move.
		/// </summary>
		public bool bUseGrid { get { return m_bShowGrid && ((Control.ModifierKeys & Keys.Alt) == 0); } }

		public CGridSettings()
		{
		}

		/// <summary>
		/// Version 1 is written first. A SerializationException is shown in a message box rather
		/// than rethrown.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			try
			{
				info.AddValue("GridSettingsVersion", 1);
				info.AddValue("bShowGrid", m_bShowGrid);
				info.AddValue("X", X);
				info.AddValue("Y", Y);
			}
			catch (SerializationException ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		/// <summary>
		/// Fields are read in order, so after a failure the fields already read keep their stored
		/// values and the rest keep their defaults (true, 8, 8).
		/// </summary>
		public CGridSettings(SerializationInfo info, StreamingContext context)
		{
			try
			{
				// The version is read but not compared, so every stored version is read with the
				// same keys.
				info.GetInt32("GridSettingsVersion");

				m_bShowGrid = info.GetBoolean("bShowGrid");
				X = info.GetInt32("X");
				Y = info.GetInt32("Y");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		/// <summary>
		/// Lets the grid be passed wherever a Size is expected, e.g. spacing 8,8 gives Size(8, 8).
		/// </summary>
		public static implicit operator Size(CGridSettings o)
		{
			return new Size(o.X, o.Y);
		}

		/// <summary>
		/// Rounds to the nearest multiple of X, with halves rounding up, for non-negative x: with
		/// X=8, 11 gives 15/8=1 → 8, 12 gives 16/8=2 → 16. X must be non-zero because it is the
		/// divisor.
		/// </summary>
		public int ToGridX(int x)
		{
			return ((x + (X / 2)) / X) * X;
		}
		public int ToGridY(int y)
		{
			return ((y + (Y / 2)) / Y) * Y;
		}
	}

	/// <summary>
	/// Base item: a model, a grid and a selection flag. The default paint fills the item's
	/// rectangle, and the mouse, double-click and properties hooks do nothing until a subclass
	/// overrides them.
	/// </summary>
	[Serializable()]
	internal abstract class CControl
	{
		protected CControlBase m_controlBase = null;
		public CControlBase controlBase { get { return m_controlBase; } }

		protected CGridSettings m_grid = null;
		protected bool m_bSelected = false;
		public bool bSelected { get { return m_bSelected; } set { m_bSelected = value; } }

		public CControl(CControlBase c, CGridSettings g)
		{
			m_controlBase = c;
			m_grid = g;
		}

		/// <summary>
		/// Rebuilt from the model on each call, so it reflects a move straight away.
		/// </summary>
		public Rectangle ScreenRectangle
		{
			get
			{
				return new Rectangle(m_controlBase.ptLocation, m_controlBase.size);
			}
		}

		/// <summary>
		/// Accepts points inside the rectangle grown by 2 pixels on each side, bounds included.
		/// This keeps the resize handles, which reach 2 pixels outside the edge, clickable: an item
		/// at (10,10) sized 20x20 accepts x from 8 to 32.
		/// </summary>
		public virtual bool bHitTest(int x, int y)
		{
			if (x < m_controlBase.ptLocation.X - 2)
			{
				return false;
			}
			if (y < m_controlBase.ptLocation.Y - 2)
			{
				return false;
			}
			if (x > m_controlBase.ptLocation.X + m_controlBase.size.Width + 2)
			{
				return false;
			}
			if (y > m_controlBase.ptLocation.Y + m_controlBase.size.Height + 2)
			{
				return false;
			}
			return true;
		}
		public virtual void OnPaint(PaintEventArgs pe)
		{
			Rectangle r = ScreenRectangle;

			SolidBrush b = new SolidBrush(m_controlBase.backColour);
			using(b)
			{
				pe.Graphics.FillRectangle(b, r);
			}
		}
		public virtual void OnMouseDown(MouseEventArgs e)
		{
		}
		public virtual void OnMouseUp(MouseEventArgs e)
		{
		}
		public virtual void OnMouseMove(MouseEventArgs e)
		{
		}
		public virtual void OnDoubleClick(MouseEventArgs e)
		{
		}
		public virtual void ShowProperties()
		{
		}

	}

	/// <summary>
	/// Adds dragging of the whole item. m_iOffsetX and m_iOffsetY hold the cursor's offset from
	/// the item's top-left corner while a drag is in progress.
	/// </summary>
	[Serializable()]
	internal abstract class CMoveableControl : CControl
	{
		/// <summary>
		/// Cleared by CSizeableControl while a handle is held, so the same press does not also
		/// start a whole-item move.
		/// </summary>
		protected bool m_bAllowMove = true;
		protected bool m_bMoving = false;

		protected int m_iOffsetX = 0;
		protected int m_iOffsetY = 0;

		public CMoveableControl(CControlBase c, CGridSettings g) : base(c, g)
		{
		}
		/// <summary>
		/// Stores the grab point relative to the top-left corner: an item at (40,20) pressed at
		/// (45,27) gives offsets 5 and 7.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (!m_bAllowMove)
			{
				return;
			}

			if (!bHitTest(e.X, e.Y))
			{
				return;
			}

			m_bMoving = true;
			m_iOffsetX = e.X - m_controlBase.ptLocation.X;
			m_iOffsetY = e.Y - m_controlBase.ptLocation.Y;
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (!m_bMoving)
			{
				return;
			}

			m_bMoving = false;
			m_iOffsetX = 0;
			m_iOffsetY = 0;
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (!m_bMoving)
			{
				return;
			}

			// Keeps the grab offset constant, so the point first clicked stays under the cursor; x
			// works out to e.X - m_iOffsetX.
			int dx = (e.X - m_controlBase.ptLocation.X) - m_iOffsetX;
			int dy = (e.Y - m_controlBase.ptLocation.Y) - m_iOffsetY;

			// Clamped to zero before snapping, so the item never moves left of or above the
			// origin: with offset 5 and the cursor at x=3, x becomes -2, then 0.
			int x = m_controlBase.ptLocation.X + dx;
			if (x < 0) x = 0;
			int y = m_controlBase.ptLocation.Y + dy;
			if (y < 0) y = 0;

			if (m_grid.bUseGrid)
			{
				x = m_grid.ToGridX(x);
				y = m_grid.ToGridY(y);
			}

			m_controlBase.MoveTo(x, y);
		}

	}

	/// <summary>
	/// Adds eight 5x5 resize handles at the corners and edge midpoints. A press on a handle picks
	/// an eDrag mode, and OnMouseMove recomputes location and size from it.
	/// </summary>
	[Serializable()]
	internal abstract class CSizeableControl : CMoveableControl
	{
		/// <summary>
		/// eNone means the press missed every handle, so the inherited whole-item move applies
		/// instead.
		/// </summary>
		protected enum eDrag
		{
			eNone,
			eTopLeft,
			eTop,
			eTopRight,
			eRight,
			eBottomRight,
			eBottom,
			eBottomLeft,
			eLeft
		}

		protected eDrag m_eDrag = eDrag.eNone;
		/// <summary>
		/// Cursor distance from the grabbed edge at press time. OnMouseMove subtracts it so the
		/// edge does not jump to the cursor.
		/// </summary>
		protected int m_idx = 0;
		protected int m_idy = 0;

		public CSizeableControl(CControlBase c, CGridSettings g) : base(c, g)
		{
		}

		/// <summary>
		/// Left and top handles start 2 pixels before the edge and right and bottom ones 3 pixels
		/// before it, so each is centred on the outline drawn at x..x+w-1. For (10,10) sized 40x20,
		/// TopLeft covers 8..12 and BottomRight starts at (47,27).
		/// </summary>
		protected Rectangle RectTopLeft { get { return new Rectangle(m_controlBase.ptLocation.X - 2, m_controlBase.ptLocation.Y - 2, 5, 5); } }
		protected Rectangle RectTop { get { return new Rectangle(m_controlBase.ptLocation.X + m_controlBase.size.Width / 2 - 2, m_controlBase.ptLocation.Y - 2, 5, 5); } }
		protected Rectangle RectTopRight { get { return new Rectangle(m_controlBase.ptLocation.X + m_controlBase.size.Width - 3, m_controlBase.ptLocation.Y - 2, 5, 5); } }
		protected Rectangle RectRight { get { return new Rectangle(m_controlBase.ptLocation.X + m_controlBase.size.Width - 3, m_controlBase.ptLocation.Y + m_controlBase.size.Height / 2 - 2, 5, 5); } }
		protected Rectangle RectBottomRight { get { return new Rectangle(m_controlBase.ptLocation.X + m_controlBase.size.Width - 3, m_controlBase.ptLocation.Y + m_controlBase.size.Height - 3, 5, 5); } }
		protected Rectangle RectBottom { get { return new Rectangle(m_controlBase.ptLocation.X + m_controlBase.size.Width / 2 - 2, m_controlBase.ptLocation.Y + m_controlBase.size.Height - 3, 5, 5); } }
		protected Rectangle RectBottomLeft { get { return new Rectangle(m_controlBase.ptLocation.X - 2, m_controlBase.ptLocation.Y + m_controlBase.size.Height - 3, 5, 5); } }
		protected Rectangle RectLeft { get { return new Rectangle(m_controlBase.ptLocation.X - 2, m_controlBase.ptLocation.Y + m_controlBase.size.Height / 2 - 2, 5, 5); } }

		/// <summary>
		/// When selected, draws an outline inset by one pixel plus handles in the fore colour.
		/// Otherwise draws black 6-pixel ticks at the four corners so unselected items stay
		/// visible.
		/// </summary>
		public override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			CControlBase c = m_controlBase;
			int x = c.ptLocation.X;
			int y = c.ptLocation.Y;
			int w = c.size.Width;
			int h = c.size.Height;

			if (m_bSelected)
			{
				Pen p = new Pen(c.foreColour, 1);
				using (p)
				{
					pe.Graphics.DrawRectangle(p, x, y, w - 1, h - 1);
				}

				SolidBrush b = new SolidBrush(c.foreColour);
				using(b)
				{
					pe.Graphics.FillRectangle(b, RectTopLeft);
					pe.Graphics.FillRectangle(b, RectTop);
					pe.Graphics.FillRectangle(b, RectTopRight);
					pe.Graphics.FillRectangle(b, RectRight);
					pe.Graphics.FillRectangle(b, RectBottomRight);
					pe.Graphics.FillRectangle(b, RectBottom);
					pe.Graphics.FillRectangle(b, RectBottomLeft);
					pe.Graphics.FillRectangle(b, RectLeft);
				}
			}
			else
			{
				Pen p = new Pen(Color.Black, 1);
				using (p)
				{
					pe.Graphics.DrawLine(p, x, y, x + 5, y);
					pe.Graphics.DrawLine(p, x + w - 6, y, x + w - 1, y);
					pe.Graphics.DrawLine(p, x + w - 1, y, x + w - 1, y + 5);

					pe.Graphics.DrawLine(p, x + w - 1, y + h - 6, x + w - 1, y + h - 1);
					pe.Graphics.DrawLine(p, x + w - 6, y + h - 1, x + w - 1, y + h - 1);
					pe.Graphics.DrawLine(p, x, y + h - 1, x + 5, y + h - 1);

					pe.Graphics.DrawLine(p, x, y + h - 6, x, y + h - 1);
					pe.Graphics.DrawLine(p, x, y, x, y + 5);
				}
			}
		}

		/// <summary>
		/// All eight handles are tested with no else, so where handles overlap on a small item the
		/// last match in this order wins. Offsets are taken from the edge being dragged: a right
		/// edge at 50 pressed at 51 gives m_idx=1.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (!bHitTest(e.X, e.Y))
			{
				return;
			}

			Point p = m_controlBase.ptLocation;
			Size s = m_controlBase.size;
			int lx = p.X;
			int ty = p.Y;
			int rx = p.X + s.Width;
			int by = p.Y + s.Height;

			if (RectTopLeft.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eTopLeft;
				m_idx = e.X - lx;
				m_idy = e.Y - ty;
			}
			if (RectTop.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eTop;
				m_idy = e.Y - ty;
			}
			if (RectTopRight.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eTopRight;
				m_idx = e.X - rx;
				m_idy = e.Y - ty;
			}
			if (RectRight.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eRight;
				m_idx = e.X - rx;
			}
			if (RectBottomRight.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eBottomRight;
				m_idx = e.X - rx;
				m_idy = e.Y - by;
			}
			if (RectBottom.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eBottom;
				m_idy = e.Y - by;
			}
			if (RectBottomLeft.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eBottomLeft;
				m_idx = e.X - lx;
				m_idy = e.Y - by;
			}
			if (RectLeft.Contains(e.X, e.Y))
			{
				m_eDrag = eDrag.eLeft;
				m_idx = e.X - lx;
			}

			// This must come before the base call, which would otherwise start a whole-item move
			// for the same press.
			if (m_eDrag != eDrag.eNone)
			{
				m_bAllowMove = false;
			}

			base.OnMouseDown(e);
		}
		/// <summary>
		/// Resets the handle state and allows whole-item moves again for the next press.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			m_eDrag = eDrag.eNone;
			m_idx = 0;
			m_idy = 0;
			m_bAllowMove = true;
		}
		/// <summary>
		/// ix and iy are where the grabbed edge should now lie. Left and top drags move the
		/// location and change the size by the opposite amount, so the far edge stays put: x=10,
		/// w=40 dragged to ix=4 gives x=4, w=46. With an 8-pixel grid, ix=4 snaps to 8, giving x=8,
		/// w=42.
		/// </summary>
		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (m_eDrag == eDrag.eNone)
			{
				return;
			}

			CControlBase c = m_controlBase;
			CGridSettings g = m_grid;

			int ix = e.X - m_idx;
			int iy = e.Y - m_idy;
			int x = c.ptLocation.X;
			int y = c.ptLocation.Y;
			int w = c.size.Width;
			int h = c.size.Height;

			if (g.bUseGrid)
			{
				switch (m_eDrag)
				{
					case eDrag.eTopLeft:
						x = g.ToGridX(ix);
						y = g.ToGridY(iy);
						w = c.size.Width - x + c.ptLocation.X;
						h = c.size.Height - y + c.ptLocation.Y;
						break;
					case eDrag.eTop:
						y = g.ToGridY(iy);
						h = c.size.Height - y + c.ptLocation.Y;
						break;
					case eDrag.eTopRight:
						y = g.ToGridY(iy);
						// Right and bottom edges snap their absolute position, not the size: x=10,
						// ix=53 snaps to 56, so w=46.
						w = g.ToGridX(ix) - c.ptLocation.X;
						h = c.size.Height - y + c.ptLocation.Y;
						break;
					case eDrag.eRight:
						w = g.ToGridX(ix) - c.ptLocation.X;
						break;
					case eDrag.eBottomRight:
						w = g.ToGridX(ix) - c.ptLocation.X;
						h = g.ToGridY(iy) - c.ptLocation.Y;
						break;
					case eDrag.eBottom:
						h = g.ToGridY(iy) - c.ptLocation.Y;
						break;
					case eDrag.eBottomLeft:
						x = g.ToGridX(ix);
						w = c.size.Width - x + c.ptLocation.X;
						h = g.ToGridY(iy) - c.ptLocation.Y;
						break;
					case eDrag.eLeft:
						x = g.ToGridX(ix);
						w = c.size.Width - x + c.ptLocation.X;
						break;
				}
			}
			else
			{
				switch (m_eDrag)
				{
					case eDrag.eTopLeft:
						x = ix;
						y = iy;
						w = c.size.Width - x + c.ptLocation.X;
						h = c.size.Height - y + c.ptLocation.Y;
						break;
					case eDrag.eTop:
						y = iy;
						h = c.size.Height - y + c.ptLocation.Y;
						break;
					case eDrag.eTopRight:
						y = iy;
						w = ix - c.ptLocation.X;
						h = c.size.Height - y + c.ptLocation.Y;
						break;
					case eDrag.eRight:
						w = ix - c.ptLocation.X;
						break;
					case eDrag.eBottomRight:
						w = ix - c.ptLocation.X;
						h = iy - c.ptLocation.Y;
						break;
					case eDrag.eBottom:
						h = iy - c.ptLocation.Y;
						break;
					case eDrag.eBottomLeft:
						x = ix;
						w = c.size.Width - x + c.ptLocation.X;
						h = iy - c.ptLocation.Y;
						break;
					case eDrag.eLeft:
						x = ix;
						w = c.size.Width - x + c.ptLocation.X;
						break;
				}
			}

			// Widths and heights are clamped at zero rather than turning negative.
			if (w < 0)
			{
				w = 0;
			}

			if (h < 0)
			{
				h = 0;
			}

			// Writes the model's location and size directly instead of going through MoveTo.
			c.ptLocation = new Point(x, y);
			c.size = new Size(w, h);

		}
	}

	/// <summary>
	/// Line item defined by its two endpoints. A press near an endpoint drags that endpoint, and a
	/// press near the line moves the whole line.
	/// </summary>
	[Serializable()]
	internal class CLineControl : CControl
	{
		/// <summary>
		/// The constructor passes a CLine as the base model.
		/// </summary>
		public CLine line { get { return m_controlBase as CLine; } }

		protected bool m_bMoveStart = false;
		protected bool m_bMoveEnd = false;
		protected bool m_bMoving = false;
		protected int m_idx = 0;
		protected int m_idy = 0;

		public CLineControl(CLine l, CGridSettings g) : base(l, g)
		{
		}

		public Rectangle rStart
		{
			get
			{
				// The grab square grows with the pen: width 3 gives d=3 and a 7x7 square centred
				// on the point, width 1 gives 5x5.
				int d = (line.iWidth + 1) / 2 + 1;
				return new Rectangle(line.ptStart.X - d, line.ptStart.Y - d, 2 * d + 1, 2 * d + 1);
			}
		}

		public Rectangle rEnd
		{
			get
			{
				int d = (line.iWidth + 1) / 2 + 1;
				return new Rectangle(line.ptEnd.X - d, line.ptEnd.Y - d, 2 * d + 1, 2 * d + 1);
			}
		}

		/// <summary>
		/// The model's rectangle (plus the base 2-pixel margin) limits hits to the segment's box.
		/// Inside it, the perpendicular distance to the line through both ends is the cross product
		/// divided by the length. For (0,0)-(10,0) and the point (5,2): area 20, length 10,
		/// distance 2, which is within the tolerance of 3 for width 3. A zero-length line accepts
		/// anything inside the box.
		/// </summary>
		public override bool bHitTest(int x, int y)
		{
			if (!base.bHitTest(x, y))
			{
				return false;
			}

			double x1 = line.ptStart.X;
			double y1 = line.ptStart.Y;
			double x2 = line.ptEnd.X;
			double y2 = line.ptEnd.Y;

			double area = Math.Abs((y2 - y1) * (x - x1) - (x2 - x1) * (y - y1));
			double len = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
			if (len == 0)
			{
				return true;
			}
			double dist = area / len;

			return dist <= line.iWidth / 2 + 2;
		}
		/// <summary>
		/// Does not call the base paint, so no background rectangle is filled behind the line.
		/// </summary>
		public override void OnPaint(PaintEventArgs e)
		{
			Pen p = new Pen(line.foreColour, line.iWidth);
			using (p)
			{
				e.Graphics.DrawLine(p, line.ptStart, line.ptEnd);
			}

			if (m_bSelected)
			{
				SolidBrush b = new SolidBrush(line.foreColour);
				using (b)
				{
					e.Graphics.FillRectangle(b, rStart);
					e.Graphics.FillRectangle(b, rEnd);
				}
			}
		}
		/// <summary>
		/// The start handle is tested before the end handle, and each match returns, so only one
		/// flag is set per press. A whole-line move stores its offset from the start point.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (rStart.Contains(e.X, e.Y))
			{
				m_bMoveStart = true;
				m_idx = e.X - line.ptStart.X;
				m_idy = e.Y - line.ptStart.Y;
				return;
			}

			if (rEnd.Contains(e.X, e.Y))
			{
				m_bMoveEnd = true;
				m_idx = e.X - line.ptEnd.X;
				m_idy = e.Y - line.ptEnd.Y;
				return;
			}

			if (bHitTest(e.X, e.Y))
			{
				m_bMoving = true;
				m_idx = e.X - line.ptStart.X;
				m_idy = e.Y - line.ptStart.Y;
			}
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			m_bMoveStart = false;
			m_bMoveEnd = false;
			m_bMoving = false;
			m_idx = 0;
			m_idy = 0;
		}
		/// <summary>
		/// Runs for every mouse move but changes nothing unless a flag from OnMouseDown is set. The
		/// target point is clamped at zero, then snapped when the grid is in use.
		/// </summary>
		public override void OnMouseMove(MouseEventArgs e)
		{
			int x = e.X - m_idx;
			if (x < 0) x = 0;
			int y = e.Y - m_idy;
			if (y < 0) y = 0;

			if (m_grid.bUseGrid)
			{
				x = m_grid.ToGridX(x);
				y = m_grid.ToGridY(y);
			}

			if (m_bMoveStart)
			{
				line.SetStart(x, y);
			}
			if (m_bMoveEnd)
			{
				line.SetEnd(x, y);
			}
			if (m_bMoving)
			{
				line.MoveTo(x, y);
			}
		}
		public override void OnDoubleClick(MouseEventArgs e)
		{
			ShowProperties();
		}
		/// <summary>
		/// Opens the line's property dialog modally.
		/// </summary>
		public override void ShowProperties()
		{
			CDlgLine d = new CDlgLine(line);
			d.ShowDialog();
		}
	}

	/// <summary>
	/// Sizeable item that shows the bound table and field as placeholder text.
	/// </summary>
	[Serializable()]
	internal class CDataControl : CSizeableControl
	{
		public CData data { get { return m_controlBase as CData; } }

		/// <summary>
		/// Passed to the property dialog along with the data model.
		/// </summary>
		public CMetadata m_metadata = null;

		public CDataControl(CMetadata m, CData d, CGridSettings g) : base(d, g)
		{
			m_metadata = m;
		}
		/// <summary>
		/// The base draws the background and the selection outline or corner ticks first. The text
		/// then goes on top, inset by one pixel, on a single line trimmed at a word, with direction
		/// flags and alignment taken from the model.
		/// </summary>
		public override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			string s = data.sTable + '.' + data.sField;
			Font f = data.font;
			Brush b = new SolidBrush(data.foreColour);
			Rectangle r = ScreenRectangle;
			r.Inflate(-1, -1);

			StringFormat stringFormat = new StringFormat();
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			if (data.bRightToLeft)
			{
				stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
			if (data.bVerticalText)
			{
				stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
			}
			stringFormat.Trimming = StringTrimming.Word;
			stringFormat.Alignment = data.horizontalAlignment;
			stringFormat.LineAlignment = data.verticalAlignment;

			using (b)
			{
				using(stringFormat)
				{
					pe.Graphics.DrawString(s, f, b, r, stringFormat);
				}
			}
		}
		public override void OnDoubleClick(MouseEventArgs e)
		{
			base.OnDoubleClick(e);
			ShowProperties();
		}
		public override void ShowProperties()
		{
			CDlgData d = new CDlgData(m_metadata, data);
			d.ShowDialog();
		}

	}

	/// <summary>
	/// Scrolling panel whose children are CSectionControl items in report order. It paints a
	/// 22-pixel bar above each one and an "End" bar after the last. Dragging a bar resizes the
	/// section just above it.
	/// </summary>
	internal class CDesignControl : UserControl
	{
		private System.ComponentModel.Container components = null;

		private ContextMenu menuContextMenu = new ContextMenu();
		private MenuItem menuItemNew = new MenuItem();
		private MenuItem menuItemNewSectionPair = new MenuItem();
		private MenuItem menuItemConnection = new MenuItem();
		private MenuItem menuItemProperties = new MenuItem();

		CReport m_report = null;
		bool m_bDragging = false;
		bool m_bDoubleClick = false;
		/// <summary>
		/// Index into Controls of the section being resized, or -1 when none is.
		/// </summary>
		int m_iDragSection = -1;
		/// <summary>
		/// Press offset from the section's bottom edge. OnMouseMove subtracts the same terms, so
		/// the new height is the height at press plus the cursor's vertical travel.
		/// </summary>
		int m_iDragY = 0;

		/// <summary>
		/// Builds a "New &gt; Section Pair" entry and a "Properties" entry, both routed to
		/// ContextMenu_Click. m_report is set before SetFromReport, which reads it.
		/// </summary>
		public CDesignControl(CReport r)
		{
			InitializeComponent();

			int iMenu = 0;

			this.ContextMenu = menuContextMenu;

			menuItemNew.Text = "New";
			menuItemNewSectionPair.Text = "Section Pair";
				menuItemNewSectionPair.Click += new EventHandler(ContextMenu_Click);
				menuItemNew.MenuItems.Add(0, menuItemNewSectionPair);
			menuContextMenu.MenuItems.Add(iMenu++, menuItemNew);

			menuItemProperties.Text = "&Properties ...";
				menuItemProperties.Click += new EventHandler(ContextMenu_Click);
			menuContextMenu.MenuItems.Add(iMenu++, menuItemProperties);

			m_report = r;
			SetFromReport();
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// CDesignControl
			// 
			this.AutoScroll = true;
			this.Name = "CDesignControl";

		}
		#endregion

		/// <summary>
		/// Each child is cast to CSectionControl, so any other kind of child would throw. With no
		/// children, "End" is drawn at y=0.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			int iBottom = 0;

			foreach (CSectionControl c in Controls)
			{
				DrawButton(pe.Graphics, c.Location.Y - 22, c.section.sText);
				iBottom = c.Location.Y + c.Size.Height;
			}
			DrawButton(pe.Graphics, iBottom, "End");
		}
		/// <summary>
		/// Bar at the scrolled left edge, as wide as the report: an outline, a button face inset by
		/// 1, and the text inset by 3.
		/// </summary>
		protected void DrawButton(Graphics g, int y, string text)
		{
			Rectangle r = new Rectangle(AutoScrollPosition.X, y, m_report.iWidth, 22);
			using (Pen pen = new Pen(ForeColor, 1))
				g.DrawRectangle(pen, r);
			r.Inflate(-1, -1);
			ControlPaint.DrawButton(g, r, ButtonState.Normal);
			r.Inflate(-2, -2);
			using (SolidBrush brush = new SolidBrush(ForeColor))
				g.DrawString(text, Font, brush, r);
		}

		/// <summary>
		/// Subtracting AutoScrollPosition.Y (zero or negative) converts the point to unscrolled
		/// coordinates, which SectionFromY expects. A press that follows a double-click starts no
		/// drag, and that press clears the flag.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (!m_bDoubleClick)
			{
				m_iDragSection = SectionFromY(e.Y - AutoScrollPosition.Y);
				if (m_iDragSection >= 0)
				{
					m_bDragging = true;
					Control c = Controls[m_iDragSection];
					m_iDragY = e.Y - AutoScrollPosition.Y - c.Location.Y - c.Size.Height;
				}
			}
			m_bDoubleClick = false;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			m_bDragging = false;
			m_iDragSection = -1;
			m_iDragY = 0;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (!m_bDragging)
			{
				return;
			}

			CSectionControl csc = Controls[m_iDragSection] as CSectionControl;
			CSection c = csc.section;

			// Example: height 100 at press, cursor down 15 → 115. With an 8-pixel grid,
			// (115+4)/8*8 = 112.
			int h = e.Y - AutoScrollPosition.Y - csc.Location.Y - m_iDragY;
			if (h < 0)
			{
				h = 0;
			}
			if (c.grid.bUseGrid)
			{
				h = c.grid.ToGridY(h);
			}
			csc.Size = new Size(csc.Width, h);
			// The model's height is kept in step with the control before the sections are
			// restacked.
			c.iHeight = h;

			LayoutSections();
		}

		/// <summary>
		/// Each section owns its body plus the bar below it. With heights 100 and 50: below 22 →
		/// -1, 22..143 → 0, 144..215 → 1 (the End bar), 216 and beyond → -1.
		/// </summary>
		protected int SectionFromY(int y)
		{
			if (y < 22)
			{
				return -1;
			}

			int i = 0;
			int h = 22;
			foreach(CSectionControl c in Controls)
			{
				h += c.Height + 22;
				if (y < h)
				{
					return i;
				}
				++i;
			}

			return -1;
		}

		protected void ContextMenu_Click(object sender, EventArgs e)
		{
			if (sender == menuItemNewSectionPair)
			{
				NewSectionPair(0);
			}
			if (sender == menuItemProperties)
			{
				ShowProperties();
			}
		}
		/// <summary>
		/// A cancelled dialog leaves the report unchanged. With index 0 the pair is appended to the
		/// list. Its header goes at child 2, just after the report and page headers, and its footer
		/// just before the page and report footers, making it the outermost pair. With no existing
		/// pairs, [RH, PH, D, PF, RF] becomes [RH, PH, H, D, F, PF, RF].
		/// </summary>
		protected void NewSectionPair(int index)
		{
			CSectionPair sp = new CSectionPair(m_report);
			CDlgSectionPair d = new CDlgSectionPair(sp, m_report.metadata);
			if (d.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			// add to report
			m_report.InsertSectionPair(m_report.alSectionPairs.Count - index, sp);

			// add to controls
			NewSectionControl(index + 2, sp.sectionHeader);
			// Controls.Count is read before the footer is added, so the footer lands at index 4 in
			// the example above.
			NewSectionControl(Controls.Count - index - 2, sp.sectionFooter);
		}
		/// <summary>
		/// Adds the control, moves it to the given position, then restacks, because layout follows
		/// child order.
		/// </summary>
		protected void NewSectionControl(int index, CSection section)
		{
			CSectionControl c = new CSectionControl(section);
			Controls.Add(c);
			Controls.SetChildIndex(c, index);
			
			LayoutSections();
		}
		/// <summary>
		/// Stacks the children in Controls order, the first 22 pixels down and each later one 22
		/// pixels below the previous, offset by the scroll position. The scroll margin leaves room
		/// for the End bar.
		/// </summary>
		public void LayoutSections()
		{
			SuspendLayout();

			int y = AutoScrollPosition.Y;
			foreach(Control c in Controls)
			{
				c.Location = new Point(AutoScrollPosition.X, y + 22);
				y += c.Height + 22;
			}

			AutoScrollMargin = new Size(0, 22);
			ResumeLayout();

			Invalidate();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			m_bDoubleClick = true;
			ShowProperties();
		}
		/// <summary>
		/// Rebuilds every section control from the report after the dialog closes, whatever its
		/// result.
		/// </summary>
		protected void ShowProperties()
		{
			CDlgReport d = new CDlgReport(m_report);
			d.ShowDialog(this);
			d.Dispose();
			SetFromReport();
		}

		/// <summary>
		/// Resulting order: report header, page header, pair headers in reverse list order, detail,
		/// pair footers in list order, page footer, report footer. This matches the nesting
		/// NewSectionPair produces.
		/// </summary>
		private void SetFromReport()
		{
			// Disposing a section control also takes it out of Controls.
			for (int i = Controls.Count - 1; i >= 0; i--)
				Controls[i].Dispose();
			Controls.Clear();

			if (m_report != null)
			{
				SuspendLayout();

				// sections
				NewSectionControl(0, m_report.spReport.sectionHeader);
				NewSectionControl(1, m_report.spPage.sectionHeader);
				foreach (CSectionPair sp in m_report.alSectionPairs)
				{
					NewSectionControl(2, sp.sectionHeader);
				}
				{
					// First index after the report header, the page header and every pair header.
					int i = m_report.alSectionPairs.Count + 2;

					NewSectionControl(i++, m_report.sectionDetail);
					foreach (CSectionPair sp in m_report.alSectionPairs)
					{
						NewSectionControl(i++, sp.sectionFooter);
					}
					NewSectionControl(i++, m_report.spPage.sectionFooter);
					NewSectionControl(i++, m_report.spReport.sectionFooter);
				}
				LayoutSections();

				ResumeLayout();
			}
		}
	}
}
