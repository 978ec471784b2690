using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// PointIndexDrawing
	// point index drawing (list of points)
	public class PointIndexDrawing : IndexDrawingBase
	{
		// points array
		private PointF[] points;

		// point brush
		private Brush brush_point;
		// point size
		private int brush_size;

		#region Public Constructor
	
		// builds point drawing
		public PointIndexDrawing(PointF[] points)
		{
			this.points = points;
			brush_point = new SolidBrush(Color.Black);
			// Diameter in pixels. The circle is centred by subtracting half of it with integer
			// division, so 10 gives 5.
			brush_size = 10;
			// calculate bounds
			UpdateBounds();
			// United bounds cover every point and are computed only here, so later edits to the
			// array are not reflected in them.
			UpdateUnitedBounds();
		}

		#endregion

		#region Public Overriden Methods

		// override method Draw
		public override void Draw(Graphics draw, GraphBase graph)
		{
			// An empty list has nothing to mark. Otherwise index must address a point.
			if (!Show || points.Length == 0) {
				return;
			}

			// make transform to window
			PointF p1 = graph.ToWindow(points[index]);

			// draw
			draw.FillEllipse(brush_point, p1.X - brush_size/2, p1.Y - brush_size/2,
				brush_size, brush_size);
		}

		#endregion

		#region Private Methods

		// calculates bounds
		protected override void UpdateBounds()
		{
			// An empty list gives empty bounds instead of indexing past the end.
			bounds = points.Length == 0 ? ViewBounds.Empty : GetIndexBounds(index);
		}

		// calculates united bounds
		protected override void UpdateUnitedBounds()
		{
			unitedbounds = ViewBounds.Empty;
			for (int i = 0; i < points.Length; i++) {
				unitedbounds.Increase(GetIndexBounds(i));
			}
		}

		// gets bounds for certain index
		private ViewBounds GetIndexBounds(int idx)
		{
			ViewBounds res = ViewBounds.Empty;
			// A single point gives zero-size bounds. On its own it makes the graph's scale
			// infinite, which ToWindowX/ToWindowY handle by centring.
			res.Increase(points[idx]);
			return res;
		}

		#endregion

		#region Public Properties

		// point brush
		public Brush brushPoint
		{
			get
			{
				return brush_point;
			}
			set
			{
				brush_point = value;
				Redraw();
			}
		}

		// point size
		public int brushSize
		{
			get
			{
				return brush_size;
			}
			set
			{
				brush_size = value;
				Redraw();
			}
		}

		#endregion
	}
}
