/*
 * A graph control that draws its collection of drawings on a free plane. It can add a caption in
 * the top-right corner and print the current view limits on its four edges. Setting Caption or
 * ShowSize recomputes the margins kept clear around the plotting window. That moves the window and
 * rescales the view-to-window mapping before a redraw is requested.
 */
using System.Drawing;
using System.ComponentModel;

namespace Widgets
{
	//---------------------------------------------------
	// PlaneGraph
	// Free drawing plane
	public class PlaneGraph : GraphCollectionBase
	{
		// Caption
		private string caption = null;
		// Show size
		private bool showsize = false;

		#region Constructor

		public PlaneGraph()
		{
			this.Name = "PlaneGraph";
		}

		#endregion

		#region Caption and ShowSize Properties

		// Caption
		[
		Category("Appearance"),
		DefaultValue(null)
		]
		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				caption = value;
				// update adjustments
				UpdateAdjust();
			}
		}

		// Show size
		[
		Category("Appearance"),
		DefaultValue(false)
		]
		public bool ShowSize
		{
			get
			{
				return showsize;
			}
			set
			{
				showsize = value;
				// update adjustments
				UpdateAdjust();
			}
		}

		#endregion
	
		#region Internal Draw

		// draw
		protected override void DrawGraph(Graphics draw)
		{
			StringFormat form = new StringFormat();
			// caption
			if (caption != null) {
				form.Alignment = StringAlignment.Far;
				// Drawing at x = Width with Far alignment puts the caption's right end at the
				// control's right edge.
				draw.DrawString(caption, this.Font, Brushes.Black, Width, 0, form);
			}

			// size
			if (showsize) {
				if (!View.IsEmpty) {
					form.Alignment = StringAlignment.Center;
					draw.DrawString(this.View.YMax.ToString(), this.Font, Brushes.Black,
						Width / 2, 0, form);
					// Settings build up on the one shared format, so this Far line alignment stays
					// in force for the XMax label below.
					form.LineAlignment = StringAlignment.Far;
					draw.DrawString(this.View.YMin.ToString(), this.Font, Brushes.Black,
						Width / 2, Height, form);

					// The x limits are drawn vertically on the right and left edges; LineAlignment
					// is switched to Near again before the XMin label.
					form.FormatFlags = StringFormatFlags.DirectionVertical;
					draw.DrawString(this.View.XMax.ToString(), this.Font, Brushes.Black,
						Width, Height / 2, form);
					form.LineAlignment = StringAlignment.Near;
					draw.DrawString(this.View.XMin.ToString(), this.Font, Brushes.Black,
						-4, Height / 2, form);
				}
			}

			// draw drawings
			foreach (IDrawing drawing in drawings) {
				// Drawings are painted after the labels, so they lie on top of them.
				drawing.Draw(draw, this);
			}
		}

		#endregion

		#region Private Method
		// update adjusts
		private void UpdateAdjust()
		{
			Point l_adjust = Point.Empty;
			Point u_adjust = Point.Empty;

			// adjusts for caption
			if (caption != null) {
				// A 16-pixel top margin leaves room for the caption line.
				u_adjust.Y = 16;
			}

			// adjusts for size
			if (showsize) {
				// Size labels need 16 pixels on all four sides; this sets the same top margin the
				// caption would.
				l_adjust.X = l_adjust.Y = u_adjust.X = u_adjust.Y = 16;
			}

			// Each setter skips an unchanged value and otherwise recomputes the scale.
			LRAdjust = l_adjust;
			ULAdjust = u_adjust;
			// redraw
			Redraw();
		}

		#endregion
	}
}
