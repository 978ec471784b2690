using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// PolylineDrawing
	// Polyline Drawing
	public class PolylineDrawing : NameDrawingBase
	{
		// data points
		private PointF[] points;

		// line pen
		private Pen pen_line;

		#region Public Constructor

		// builds polyline drawing
		public PolylineDrawing(PointF[] points)
		{
			// The array is kept by reference. Bounds are computed once here, so later edits are
			// drawn but not bounded.
			this.points = points;
			pen_line = new Pen(Color.Black, 0);
			UpdateBounds();
		}

		#endregion


		#region Public Overriden Methods

		// override method Draw
		public override void Draw(Graphics draw, GraphBase graph)
		{
			// A line needs at least two points, so shorter lists draw nothing.
			if (!Show || points.Length < 2) {
				return;
			}

			// copy array
			PointF[] array = new PointF[points.Length];
			// Transformed into a copy so the stored view coordinates stay unchanged.
			for (int i = 0; i < array.Length; i++) {
				// make transform to window
				array[i] = graph.ToWindow(points[i]);
			}
			// draw lines
			draw.DrawLines(pen_line, array);
		}

		#endregion

		#region Private Methods

		// calculates bounds
		private void UpdateBounds()
		{
			// Bounds cover every point. An empty array leaves them empty.
			bounds = ViewBounds.Empty;
			for (int i = 0; i < points.Length; i++) {
				bounds.Increase(points[i]);
			}
		}

		#endregion

		#region Public Properties

		// line pen
		public Pen penLine
		{
			get
			{
				return pen_line;
			}
			set
			{
				pen_line = value;
				Redraw();
			}
		}

		#endregion
	}
}
