using System;
using System.Drawing;
using System.Windows.Forms;

namespace B3.CaptureControllerKit
{
	/// <summary>
	/// Covers the screen with a picture of it, on which the user drags out a region; Escape
	/// cancels. With the magnifier, a zoomed view of the pixels round the pointer follows it.
	/// </summary>
	public class RegionSelector : Form
	{
		private const int Zoom = 4, Lens = 120;
		private Bitmap mScreen;
		private Point mStart;
		private Point mEnd;
		private bool mDragging;
		private bool mMagnifier;

		public RegionSelector(bool magnifier)
		{
			mMagnifier = magnifier;
			Rectangle bounds = Screen.PrimaryScreen.Bounds;
			mScreen = new Bitmap(bounds.Width, bounds.Height);
			using (Graphics g = Graphics.FromImage(mScreen))
				g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Bounds = bounds;
			TopMost = true;
			Cursor = Cursors.Cross;
			DoubleBuffered = true;
			KeyPreview = true;
		}

		/// <summary>
		/// The region dragged out, in screen coordinates.
		/// </summary>
		public new Rectangle Region
		{
			get
			{
				return Rectangle.FromLTRB(Math.Min(mStart.X, mEnd.X), Math.Min(mStart.Y, mEnd.Y), Math.Max(mStart.X, mEnd.X), Math.Max(mStart.Y, mEnd.Y));
			}
		}

		/// <summary>
		/// The region dragged out, cut from the picture of the screen that the selector shows.
		/// </summary>
		public Bitmap CopyRegion()
		{
			Rectangle r = Region;
			r.Offset(-Left, -Top);
			return mScreen.Clone(r, mScreen.PixelFormat);
		}

		/// <summary>
		/// Whether the zoomed view shows now.
		/// </summary>
		public bool MagnifierShown
		{
			get { return mMagnifier && mDragging; }
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
				DialogResult = DialogResult.Cancel;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			mStart = mEnd = PointToScreen(e.Location);
			mDragging = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!mDragging)
				return;
			mEnd = PointToScreen(e.Location);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mEnd = PointToScreen(e.Location);
			mDragging = false;
			DialogResult = Region.Width > 0 && Region.Height > 0 ? DialogResult.OK : DialogResult.Cancel;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImage(mScreen, 0, 0);
			if (!mDragging)
				return;
			Rectangle r = RectangleToClient(Region);
			using (Pen pen = new Pen(Color.Red, 1))
				e.Graphics.DrawRectangle(pen, r);
			if (MagnifierShown)
			{
				Point p = PointToClient(mEnd);
				Rectangle source = new Rectangle(p.X - Lens / Zoom / 2, p.Y - Lens / Zoom / 2, Lens / Zoom, Lens / Zoom);
				Rectangle lens = new Rectangle(p.X + 16, p.Y + 16, Lens, Lens);
				e.Graphics.DrawImage(mScreen, lens, source, GraphicsUnit.Pixel);
				e.Graphics.DrawRectangle(Pens.Black, lens);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				mScreen.Dispose();
			base.Dispose(disposing);
		}
	}
}
