/*
 * A growable bounding box over x and y whose two axes are tracked on their own. Each axis starts
 * undefined, takes its first value as both min and max, and then widens to take in later values. A
 * default-constructed value is empty, so Empty just returns new ViewBounds(). Because this is a
 * struct with mutating methods, Increase and Inflate only change the variable or field they are
 * called on, never a copy returned by a property.
 */
using System;
using System.Drawing;

namespace Widgets
{
	///---------------------------------------------------
	// ViewBounds
	// view bounds struct
	// implements Equals and GetHashCode methods
	// Also == and != operators overloaded
	public struct ViewBounds
	{
		// view bounds
		private float xmin;
		private float xmax;
		private float ymin;
		private float ymax;
		private bool xdefined;
		private bool ydefined;

		// accessors
		public static ViewBounds Empty
		{
			get
			{
				return new ViewBounds();
			}
		}

		#region IncreaseX, IncreaseY and Increase Methods
		// increase by x
		public void IncreaseX(float x)
		{
			if (xdefined) {
				if (x < xmin) {
					xmin = x;
				}
				if (x > xmax) {
					xmax = x;
				}
			} else {
				// The first value sets both ends; IncreaseX(5) then IncreaseX(2) gives xmin 2 and
				// xmax 5.
				xmin = xmax = x;
				xdefined = true;
			}
		}

		// increase by y
		public void IncreaseY(float y)
		{
			if (ydefined) {
				if (y < ymin) {
					ymin = y;
				}
				if (y > ymax) {
					ymax = y;
				}
			} else {
				ymin = ymax = y;
				ydefined = true;
			}
		}

		// increase by point
		public void Increase(PointF point)
		{
			IncreaseX(point.X);
			IncreaseY(point.Y);
		}

		// increase by other bounds
		public void Increase(ViewBounds bounds)
		{
			if (bounds.IsEmpty) {
				return;
			}

			// Only defined axes are merged, so bounds holding just y leave this x range untouched.
			if (bounds.xdefined) {
				IncreaseX(bounds.xmin);
				IncreaseX(bounds.xmax);
			}
			if (bounds.ydefined) {
				IncreaseY(bounds.ymin);
				IncreaseY(bounds.ymax);
			}
		}
		#endregion
		// inflate
		public void Inflate(float xadd, float yadd)
		{
			// An undefined axis stays unchanged; Inflate(1, 0) on x 0..4 gives -1..5.
			if (xdefined) {
				xmin -= xadd;
				xmax += xadd;
			}
			if (ydefined) {
				ymin -= yadd;
				ymax += yadd;
			}
		}
		#region Accessors and Property-Accessors
		// accessors
		public bool IsEmpty
		{
			get
			{
				// Bounds are empty only when neither axis is defined; a single point is not empty
				// but has zero deltas.
				return !xdefined && !ydefined;
			}
		}

		public float XMin
		{
			get
			{
				return xmin;
			}
		}

		public float XMax
		{
			get
			{
				return xmax;
			}
		}

		public float YMin
		{
			get
			{
				return ymin;
			}
		}

		public float YMax
		{
			get
			{
				return ymax;
			}
		}

		public float XDelta
		{
			get
			{
				return xmax - xmin;
			}
		}

		public float YDelta
		{
			get
			{
				return ymax - ymin;
			}
		}

		#endregion

		#region Equality implementation

		public override bool Equals(object obj)
		{
			// The exact type is compared, so only another boxed ViewBounds can be equal.
			if (obj == null || obj.GetType() != typeof(ViewBounds))
				return false;
			ViewBounds bounds = (ViewBounds)obj;

			if (this.xdefined != bounds.xdefined)
				return false;
			if (this.ydefined != bounds.ydefined)
				return false;
			if (this.xmin != bounds.xmin)
				return false;
			if (this.xmax != bounds.xmax)
				return false;
			if (this.ymin != bounds.ymin)
				return false;
			if (this.ymax != bounds.ymax)
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			// The hash leaves out the defined flags; values that are equal still get equal hashes.
			return xmin.GetHashCode() ^ xmax.GetHashCode() ^ ymin.GetHashCode() ^ ymax.GetHashCode();
		}

		public static bool operator==(ViewBounds a, ViewBounds b)
		{
			return a.Equals(b);
		}

		public static bool operator!=(ViewBounds a, ViewBounds b)
		{
			return !a.Equals(b);
		}
		#endregion
	}
}
