using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// VerticalLineDrawing
	// Vertical line drawing
	public class VerticalLineDrawing : NameDrawingBase
	{
		// position
		private float position;

		// line pen
		private Pen pen_line;

		#region Public Constructor

		// builds vertical lind drawing from position
		public VerticalLineDrawing(float position)
		{
			this.position = position;
			// A width of 0 draws a one-pixel line whatever the transform.
			pen_line = new Pen(Color.Black, 0);
			// calculate bounds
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
			float x = graph.ToWindowX(position);
			// Spans the whole plotting window regardless of the y view.
			draw.DrawLine(pen_line, x, graph.ViewWindow.Y, x, graph.ViewWindow.Y +
				graph.ViewWindow.Height);
		}

		#endregion

		#region Private Methods

		// calculates bounds
		private void UpdateBounds()
		{
			bounds = ViewBounds.Empty;
			// Only x is defined, so the line widens the view horizontally and leaves y to other
			// drawings.
			bounds.IncreaseX(position);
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
