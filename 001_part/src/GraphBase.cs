using System;
using System.Drawing;
using System.Windows.Forms;

namespace Widgets
{
	//---------------------------------------------------
	// GraphBase
	// Graph base class
	public abstract class GraphBase : UserControl
	{
		#region Constructor

		/// <summary>
		/// The view starts empty, so UpdateScale here only sets the window and leaves all scale
		/// terms zero.
		/// </summary>
		public GraphBase()
		{
			// initializing
			view = ViewBounds.Empty;
			ul_adjust = Point.Empty;
			lr_adjust = Point.Empty;

			unique = false;

			redrawsuspended = 0;
			redrawrequired = false;

			// setup
			this.BackColor = Color.White;
			this.Name = "Graph";		
			Paint += new PaintEventHandler(GraphBase_Paint);
			Resize += new EventHandler(GraphBase_Resize);

			// calculate adjustments
			UpdateScale();
		}

		#endregion

		#region Private Fields
		// view bounds
		private ViewBounds view;
		// view bounds as set, before the unique metric widens them
		private ViewBounds viewset;
		// window limits
		private Rectangle window;
		// adjustments
		private Point ul_adjust;
		private Point lr_adjust;

		// unique metric flag
		private bool unique;

		// number of suspend calls
		private int redrawsuspended;
		// redraw required flag
		private bool redrawrequired;

		// scale and translation parameters
		private float xscale;
		private float yscale;
		private float xtrans;
		private float ytrans;

		#endregion
		#region Protected Internal Properties
		// upper-left adjust
		protected Point ULAdjust
		{
			get
			{
				return ul_adjust;
			}
			set
			{
				// skip the same value
				if (ul_adjust == value) {
					return;
				}
				// A margin change moves the window, so scale and translation must follow.
				ul_adjust = value;
				// update scale
				UpdateScale();
			}
		}
		
		// lower-right adjust
		protected Point LRAdjust
		{
			get
			{
				return lr_adjust;
			}
			set
			{
				// skip the same value
				if (lr_adjust == value) {
					return;
				}
				lr_adjust = value;
				// update scale
				UpdateScale();
			}
		}
		#endregion
		#region Public Properties

		// view
		public ViewBounds View
		{
			get
			{
				return view;
			}
			// The check is against the view as set, not the widened view the getter returns. With
			// UniqueMetric on, reading View back can differ from what was assigned.
			set
			{
				// skip the same value
				if (viewset == value) {
					return;
				}
				viewset = value;
				// update scale
				UpdateScale();
			}
		}

		// unique metric
		protected bool UniqueMetric
		{
			get
			{
				return unique;
			}
			set
			{
				// skip the same value
				if (unique == value) {
					return;
				}
				unique = value;
				// update scale
				UpdateScale();
			}
		}

		// view window
		public Rectangle ViewWindow
		{
			// Plotting area in client pixels after the margins.
			get
			{
				return window;
			}
		}

		#endregion
		#region Private Methods
		// update window and scale parameters
		private void UpdateScale()
		{
			// update window adjust
			window = ClientRectangle;
			// The window is the client area minus the margins. A 200x100 client with both adjusts
			// at (16,16) gives a 168x68 window at (16,16).
			window.X += ul_adjust.X;
			window.Y += ul_adjust.Y;
			window.Width -= ul_adjust.X + lr_adjust.X;
			window.Height -= ul_adjust.Y + lr_adjust.Y;

			// reset scale and view
			xscale = yscale = xtrans = ytrans = 0;
			// Restart from the view as set, so repeated calls do not keep widening it.
			view = viewset;

			// return if view is empty
			if (view.IsEmpty) {
				return;
			}

			// calculate scale
			xscale = window.Width / view.XDelta;
			// A zero delta with a nonzero window gives an infinite scale, which
			// ToWindowX/ToWindowY handle by centring. Y is negative so values grow upward on
			// screen.
			yscale = -window.Height / view.YDelta;
			// do unique metric
			if (unique) {
				// Both axes get the same pixels per unit. The smaller scale is kept so the whole
				// view fits, and the other axis widens about its centre. Window 200x100 with a
				// 10x10 view: 20 and 10 become 10, x widens by 200/10-10 = 10, 5 on each side.
				xscale = Math.Min(xscale, -yscale);
				yscale = -xscale;
				// update view
				float x_inflate = window.Width / xscale - view.XDelta;
				float y_inflate = window.Height / (-yscale) - view.YDelta;
				view.Inflate(x_inflate / 2, y_inflate / 2);
			}

			// translation
			xtrans = -view.XMin * xscale + window.X;
			// XMin maps to the window's left edge and YMin to its bottom edge at window.Y +
			// Height.
			ytrans = -view.YMin * yscale + window.Height + window.Y;
		}
		#endregion

		#region Internal Scale and Translation methods

		// calculate window x from view
		public float ToWindowX(float x)
		{
			// An infinite scale means a zero-width view, so the point goes to the window centre in
			// whole pixels.
			if (float.IsInfinity(xscale)) {
				return window.Width / 2 + window.X;
			}
			return x * xscale + xtrans;
		}

		// calculate window y from view
		public float ToWindowY(float y)
		{
			if (float.IsInfinity(yscale)) {
				return window.Height / 2 + window.Y;
			}
			return y * yscale + ytrans;
		}

		// calculate window point from view
		public PointF ToWindow(PointF point)
		{
			return new PointF(ToWindowX(point.X), ToWindowY(point.Y));
		}

		// calculate view x from window
		public float ToViewX(float x)
		{
			// Inverse of ToWindowX.
			return (x - xtrans) / xscale;
		}

		// calculate view y from window
		public float ToViewY(float y)
		{
			return (y - ytrans) / yscale;
		}

		// calculate view point from window
		public PointF ToView(PointF point)
		{
			return new PointF(ToViewX(point.X), ToViewY(point.Y));
		}

		#endregion

		#region Public Redraw Methods

		// suspend redraw
		public void SuspendRedraw()
		{
			// Calls nest: redraws stay deferred until each SuspendRedraw is matched by a
			// ResumeRedraw.
			redrawsuspended++;
		}

		// resume redraw
		public void ResumeRedraw()
		{
			// Extra resumes are ignored instead of going negative.
			if (redrawsuspended > 0) {
				redrawsuspended--;
			}
			//  perform redraw
			if (redrawsuspended == 0 && redrawrequired) {
				// The flag clears before painting. ForceRedraw paints at once instead of queuing
				// an invalidate.
				redrawrequired = false;
				ForceRedraw();
			}
		}

		// redraw graph (invalidate)
		public void Redraw()
		{
			if (redrawsuspended == 0) {
				Invalidate();
			} else {
				// The request is remembered so the final ResumeRedraw paints once.
				redrawrequired = true;
			}
		}

		// redraw graph forcibly (when overridden draw is required)
		public void ForceRedraw()
		{
			// Paints synchronously through a new Graphics instead of waiting for a Paint message.
			Graphics screen = this.CreateGraphics();
			RePaint(screen);
			screen.Dispose();
		}
		#endregion
		#region Private Paint Routines

		// draw to image
		public void DrawToImage(Image image)
		{
			// Margins get the system control colour and the inner rectangle BackColor. That
			// rectangle matches the window UpdateScale computes.
			Graphics draw = Graphics.FromImage(image);
			Rectangle rect = ClientRectangle;
			// fill semi background
			draw.FillRectangle(new SolidBrush(SystemColors.Control), rect);

			// fill background
			rect.X += ul_adjust.X;
			rect.Width -= ul_adjust.X + lr_adjust.X;
			rect.Y += ul_adjust.Y;
			rect.Height -= ul_adjust.Y + lr_adjust.Y;
			draw.FillRectangle(new SolidBrush(this.BackColor), rect);

			// draw graph
			DrawGraph(draw);
			// flush
			draw.Dispose();
		}

		// make actual picture fill entire window
		private void RePaint(Graphics screen)
		{
			// nothing to paint in a window of no size
			if (ClientSize.Width == 0 || ClientSize.Height == 0) {
				// A Bitmap cannot have a zero width or height.
				return;
			}
			// setup image
			Bitmap image = new Bitmap(ClientSize.Width, ClientSize.Height);
			// draw on it
			DrawToImage(image);
			// bitblt to screen
			screen.DrawImageUnscaled(image, 0, 0);
			// get rid
			image.Dispose();
		}

		#endregion

		#region Event Handlers

		// paint event
		private void GraphBase_Paint(object sender, PaintEventArgs e)
		{
			// Every paint redraws the whole client area through an off-screen bitmap that fills
			// its own background. This is why OnPaintBackground does nothing.
			RePaint(e.Graphics);
		}

		// resize event
		private void GraphBase_Resize(object sender, EventArgs e)
		{
			// The scale must be recomputed for the new size before the redraw uses it.
			UpdateScale();
			Redraw();
		}

		// override event
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// do nothing to avoid flickering
		}

		#endregion

		#region New BackColor Property

		public override System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// WinForms designer pattern: BackColor is serialized only when it differs from the White
		/// the constructor sets.
		/// </summary>
		private bool ShouldSerializeBackColor()
		{
			return BackColor != Color.White;
		}

		#endregion

		#region Abstract Methods

		// draw graph
		protected abstract void DrawGraph(Graphics draw);

		#endregion
	}
}
