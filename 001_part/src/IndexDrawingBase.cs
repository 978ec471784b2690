using System;

namespace Widgets
{
	//---------------------------------------------------
	// IIndex
	// Index drawing. Alows for scroll.
	public abstract class IndexDrawingBase : NameDrawingBase, IIndex
	{
		// index
		protected int index = 0;

		// united bounds
		protected ViewBounds unitedbounds = ViewBounds.Empty;

		#region IIndex Elements

		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				// Must address an existing entry, because bounds are recomputed from it at once.
				index = value;
				// update bounds
				UpdateBounds();
				// inform, that redraw is required
				Redraw();
			}
		}

		/// <summary>
		/// Computed once by the subclass constructor and unchanged by Index.
		/// </summary>
		public virtual ViewBounds GetUnitedBounds()
		{
			return unitedbounds;
		}

		#endregion

		// calculates bounds
		protected abstract void UpdateBounds();
		// calculates united bounds
		protected abstract void UpdateUnitedBounds();
	}
}
