/*
 * Draws a series of float values as a connected line on a graph. Each pair of neighbouring values
 * becomes one segment, placed on x by its index or, when an axis array is given, by the matching
 * axis entry. The bounds are computed once, in the constructor, from every value and from the
 * first and last axis entries.
 */
using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// DataDrawing
	// Data drawing class
	public class DataDrawing : NameDrawingBase
	{
		// data
		private float[] data;
		private float[] axis;

		// data pen
		private Pen pen_data;

		#region Public Constructors

		// builds data drawing
		public DataDrawing(float[] data)
		{
			this.data = data;
			pen_data = new Pen(Color.Black, 2);
			UpdateBounds();
		}

		// builds data drawing
		public DataDrawing(float[] data, float[] axis)
		{
			this.data = data;
			this.axis = axis;
			pen_data = new Pen(Color.Black, 2);
			UpdateBounds();
		}

		#endregion

		#region Public Overriden Methods

		// override method Draw
		public override void Draw(Graphics draw, GraphBase graph)
		{
			// Starting at 1 joins value i-1 to value i, so fewer than two values draw nothing;
			// data {2,5,3} draws two segments.
			for (int i = 1; i < data.Length; i++)
			{
				float x1, x2;
				float y1 = graph.ToWindowY(data[i - 1]);
				float y2 = graph.ToWindowY(data[i]);
				if (axis == null)
				{
					x1 = graph.ToWindowX(i - 1);
					x2 = graph.ToWindowX(i);
				}
				else
				{
					// The axis is indexed in step with data, so it needs at least as many entries.
					x1 = graph.ToWindowX(axis[i - 1]);
					x2 = graph.ToWindowX(axis[i]);
				}
				draw.DrawLine(pen_data, x1, y1, x2, y2);
			}
		}

		#endregion

		#region Private Methods

		// calculates bounds
		private void UpdateBounds()
		{
			bounds = ViewBounds.Empty;
			foreach (float y in data)
			{
				bounds.IncreaseY(y);
			}
			if (axis == null)
			{
				// With no axis, x spans the indices 0 to Length-1; four values give 0..3.
				bounds.IncreaseX(0);
				bounds.IncreaseX(data.Length - 1);
			}
			else if (axis.Length > 0)
			{
				// Only the first and last axis entries set the x range.
				bounds.IncreaseX(axis[0]);
				bounds.IncreaseX(axis[axis.Length - 1]);
			}
		}

		#endregion

		#region Public Properties

		// data pen
		public Pen penData
		{
			get
			{
				return pen_data;
			}
			set
			{
				pen_data = value;
				Redraw();
			}
		}

		#endregion
	}
}
