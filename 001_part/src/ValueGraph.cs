using System;
using System.Drawing;
using System.ComponentModel;

namespace Widgets
{
	//---------------------------------------------------
	// ValueGraph
	// x-y-graph (data and axis)
	public partial class ValueGraph : GraphCollectionBase
	{
		// data
		private float[] data = null;
		// axis
		private float[] axis = null;
		// data drawing
		DataDrawing datadrawing = null;
		// point index drawing (current data)
		PointIndexDrawing currentdrawing = null;
	
		// Caption
		private string caption = null;
		// Show MinMax values
		private bool showminmax = false;
		// Show Current point
		private bool showcurrent = false;

		#region Constructor

		public ValueGraph()
		{
			this.Name = "ValueGraph";
		}

		#endregion

		#region Data and Axis Properties

		// Data (axis) property, retreived from the outside of class
		[
		DefaultValue(null),
		Browsable(false)
		]
		public float[] Data
		{
			get
			{
				return data;
			}
			set
			{
				// A length that differs from the current axis is ignored silently, which keeps
				// data and axis pairable. To change both lengths, set Axis to null first.
				if (axis != null && value != null && value.Length != axis.Length) {
					// do nothing
					return;
				}
				data = value;
				UpdateDrawings();
			}
		}

		// Axis property, retreived from the outside of class
		[
		DefaultValue(null),
		Browsable(false)
		]
		public float[] Axis
		{
			get
			{
				return axis;
			}
			set
			{
				// A length that differs from the current data is ignored silently. To change both
				// lengths, set Data to null first.
				if (data != null && value != null && value.Length != data.Length) {
					// do nothing
					return;
				}
				axis = value;
				UpdateDrawings();
			}
		}

		#endregion

		#region Caption and ShowMinMax Properties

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

		// Show MinMax values
		[
		Category("Appearance"),
		DefaultValue(false)
		]
		public bool ShowMinmax
		{
			get
			{
				return showminmax;
			}
			set
			{
				showminmax = value;
				// update adjustments
				UpdateAdjust();
			}
		}

		// Show Current Point
		[
		Category("Appearance"),
		DefaultValue(false)
		]
		public bool ShowCurrent
		{
			get
			{
				return showcurrent;
			}
			set
			{
				// Only the point drawing depends on this, so drawings are rebuilt and the margins
				// stay as they are.
				showcurrent = value;
				UpdateDrawings();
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
				draw.DrawString(caption, this.Font, Brushes.Black, Width, 0, form);
			}

			// minmax
			if (showminmax) {
				if (!View.IsEmpty) {
					form.Alignment = StringAlignment.Near;
					draw.DrawString(this.View.YMax.ToString(), this.Font, Brushes.Black,
						0, 0, form);
					// Near alignment carries over from YMax. Far line alignment puts YMin against
					// the bottom edge at Height.
					form.LineAlignment = StringAlignment.Far;
					draw.DrawString(this.View.YMin.ToString(), this.Font, Brushes.Black,
						0, Height, form);
				}
			}

			// draw drawings
			foreach (IDrawing drawing in drawings) {
				// Collection drawings come first, then the data line, then the current point, so
				// the point stays on top.
				drawing.Draw(draw, this);
			}
			// draw data
			if (datadrawing != null) {
				datadrawing.Draw(draw, this);
			}
			// draw current (current)
			if (currentdrawing != null) {
				currentdrawing.Draw(draw, this);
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
				u_adjust.Y = 16;
			}

			// adjusts for size
			if (showminmax) {
				// Min and max labels sit at top-left and bottom-left, so only the top and bottom
				// margins are needed.
				l_adjust.Y = u_adjust.Y = 16;
			}

			LRAdjust = l_adjust;
			ULAdjust = u_adjust;
			// redraw
			Redraw();
		}

		// rebuild data and current point drawings
		private void UpdateDrawings()
		{
			if (data != null) {
				// Rebuilt on every change. The data line is not in the collection, so
				// GetViewBounds adds its bounds separately and SelectName never returns it.
				datadrawing = new DataDrawing(data, axis);
			} else {
				datadrawing = null;
			}
			if (showcurrent && data != null) {
				PointF[] points = new PointF[data.Length];
				for (int i = 0; i < data.Length; i++) {
					// Without an axis, x is the sample index, matching DataDrawing.
					points[i] = new PointF(axis == null ? i : axis[i], data[i]);
				}
				// A new drawing starts at Index 0, so the current point resets whenever data, axis
				// or ShowCurrent change.
				currentdrawing = new PointIndexDrawing(points);
				// Index changes reach RedrawRequest. The point is not in the collection, so its
				// bounds never widen the view.
				currentdrawing.RedrawRequired += new RedrawDelegate(RedrawRequest);
			} else {
				currentdrawing = null;
			}
			UpdateViewBounds();
			// redraw
			Redraw();
		}

		#endregion

		#region Public Overriden Methods

		// select reindeded drawings
		public override IIndex[] SelectIndexed()
		{
			if (currentdrawing == null) {
				return base.SelectIndexed();
			}
			// array to copy
			IIndex[] a = base.SelectIndexed();
			// The current point goes first, ahead of the collection's indexed drawings.
			IIndex[] array = new IIndex[a.Length + 1];
			a.CopyTo(array, 1);
			array[0] = currentdrawing;

			return array;
		}

		#endregion

		#region Protected Overriden Methods

		// calculate view bounds
		protected override ViewBounds GetViewBounds()
		{
			// parent result
			ViewBounds res = base.GetViewBounds();
			// correct for data drawing
			if (datadrawing != null) {
				// The data line always counts, whatever its Show or IncludeBounds flags.
				res.Increase(datadrawing.GetBounds());
			}
			return res;
		}

		#endregion
	}
}
