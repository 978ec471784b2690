using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// PolygonIndexDrawing
	// list of polygons drawing
	public class PolygonIndexDrawing : IndexDrawingBase
	{
		// polygon list
		private PointF[][] points;

		// line pen
		private Pen pen_line;

		#region Public Constructors
	
		// builds polygon list drawing
		public PolygonIndexDrawing(PointF[][] points)
		{
			// At least one polygon is needed, since bounds for index 0 are computed here. United
			// bounds are computed only once.
			this.points = points;
			pen_line = new Pen(Color.Black, 0);
			UpdateBounds();
			UpdateUnitedBounds();
		}

		#endregion

		#region Public Overriden Methods

		// override method Draw
		public override void Draw(Graphics draw, GraphBase graph)
		{
			if (!Show) {
				return;
			}

			// build array
			PointF[] array = new PointF[points[index].Length];
			// Only the current polygon is drawn, and index must address an entry of points.
			for (int i = 0; i < array.Length; i++) {
				// make transform to window
				array[i] = graph.ToWindow(points[index][i]);
			}

			// draw
			draw.DrawPolygon(pen_line, array);
		}

		#endregion

		#region Private Methods

		// calculates bounds
		protected override void UpdateBounds()
		{
			// Bounds follow the current polygon, so the view moves with Index unless the graph
			// uses MaximumBounds.
			bounds = GetIndexBounds(index);
		}

		// calculates united bounds
		protected override void UpdateUnitedBounds()
		{
			// United bounds span every polygon. Empty inner arrays add nothing.
			unitedbounds = ViewBounds.Empty;
			for (int i = 0; i < points.Length; i++) {
				unitedbounds.Increase(GetIndexBounds(i));
			}
		}

		// gets bounds for certain index
		private ViewBounds GetIndexBounds(int idx)
		{
			ViewBounds res = ViewBounds.Empty;
			for (int i = 0; i < points[idx].Length; i++) {
				res.Increase(points[idx][i]);
			}
			return res;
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
