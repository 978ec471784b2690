using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// PolygonDrawing
	// Polygon Drawing
	public class PolygonDrawing : NameDrawingBase
	{
		// data points
		private PointF[] points;

		// line pen
		private Pen pen_line;

		#region Public Constructor

		// builds polygon drawing
		public PolygonDrawing(PointF[] points)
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
			if (!Show) {
				return;
			}

			// copy array
			PointF[] array = new PointF[points.Length];
			// Transformed into a copy so the stored view coordinates stay unchanged. DrawPolygon
			// closes the shape back to the first point.
			for (int i = 0; i < array.Length; i++) {
				// make transform to window
				array[i] = graph.ToWindow(points[i]);
			}
			// draw lines
			draw.DrawPolygon(pen_line, array);
		}

		#endregion

		#region Private Methods

		// calculates bounds
		private void UpdateBounds()
		{
			// Bounds cover every vertex. An empty array leaves them empty.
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
