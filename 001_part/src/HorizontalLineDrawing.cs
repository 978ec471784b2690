using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// HorizontalLineDrawing
	// horizontal line drawing
	public class HorizontalLineDrawing : NameDrawingBase
	{
		// position
		private float position;

		// line pen
		private Pen pen_line;

		#region Public Constructor

		// builds horizontal lind drawing from position
		public HorizontalLineDrawing(float position)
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

			float y = graph.ToWindowY(position);
			// Spans the whole plotting window regardless of the x view.
			draw.DrawLine(pen_line, graph.ViewWindow.X, y, graph.ViewWindow.X +
				graph.ViewWindow.Width, y);
		}

		#endregion

		#region Private Methods

		// calculates bounds
		private void UpdateBounds()
		{
			bounds = ViewBounds.Empty;
			// Only y is defined, so the line widens the view vertically and leaves x to other
			// drawings.
			bounds.IncreaseY(position);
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
