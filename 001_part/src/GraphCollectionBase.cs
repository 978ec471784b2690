using System.Collections;
using System.ComponentModel;

namespace Widgets
{
	//---------------------------------------------------
	// GraphCollectionBase
	// Graph Collection Base class - supports drawings collection
	public abstract class GraphCollectionBase : GraphBase
	{
		// Maximum bounds flag
		// use with united bounds enabled drawings (scrollable drawings)
		protected bool maxbounds = false;

		// drawing collection
		protected ArrayList drawings;

		#region Constructor and Destructor

		public GraphCollectionBase()
		{
			// create drawings collection
			drawings = new ArrayList();
		}

		/// <summary>
		/// This only empties the list. The drawings and their pens and brushes stay alive.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				// dispose drawings
				drawings.Clear();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Properties

		// Maximum bounds flag
		// use with united bounds enabled drawings (scrollable drawings)
		[
		Category("Appearance"),
		DefaultValue(false)
		]
		public bool MaximumBounds
		{
			get
			{
				return maxbounds;
			}
			set
			{
				maxbounds = value;
				// update view bounds and inform redraw required
				UpdateViewBounds();
				Redraw();
			}
		}

		#endregion

		#region Public Class Methods

		// add drawing
		public void AddDrawing(IDrawing drawing)
		{
			// add drawing object and attche to redraw delegate
			drawings.Add(drawing);
			// Subscribing lets a drawing's Show, IncludeBounds, Index or pen change recompute the
			// view and repaint. Duplicates are kept, so the same drawing added twice is drawn and
			// subscribed twice.
			drawing.RedrawRequired += new RedrawDelegate(RedrawRequest);
			UpdateViewBounds();
			// redraw
			Redraw();
		}

		// add drawings array
		public void AddDrawings(IDrawing[] drawing)
		{
			// A null array throws here, before anything is subscribed.
			drawings.AddRange(drawing);
			foreach (IDrawing d in drawing) {
				d.RedrawRequired += new RedrawDelegate(RedrawRequest);
			}
			UpdateViewBounds();
			// redraw
			Redraw();
		}

		// clears collection
		public void ClearDrawings()
		{
			// kill
			drawings.Clear();
			UpdateViewBounds();
			// redraw
			Redraw();
		}

		// delete selected drawings with certain name
		public void DeleteSelectedDrawings(string name)
		{
			// list of objects to kill
			ArrayList kill = new ArrayList();
			// Matches are collected first because an ArrayList cannot change while it is being
			// enumerated.
			foreach (IDrawing drawing in drawings) {
				// Drawings without IName never match. A named drawing whose Name is null matches a
				// null name.
				if (drawing is IName) {
					if (((IName)drawing).Name == name) {
						kill.Add(drawing);
					}
				}
			}
			foreach (IDrawing drawing in kill) {
				drawings.Remove(drawing);
			}
			UpdateViewBounds();
			// redraw
			Redraw();
		}

		// select drawings with name
		public virtual IDrawing[] SelectName(string name)
		{
			// array to copy
			ArrayList select = new ArrayList();
			// select
			foreach (IDrawing drawing in drawings) {
				if (drawing is IName) {
					if (((IName)drawing).Name == name) {
						select.Add(drawing);
					}
				}
			}

			// Returns a new array, empty when nothing matches.
			return (IDrawing[])select.ToArray(typeof(IDrawing));
		}

		// select reindeded drawings
		public virtual IIndex[] SelectIndexed()
		{
			// array to copy
			ArrayList select = new ArrayList();
			// select
			foreach (IDrawing drawing in drawings) {
				if (drawing is IIndex) {
					select.Add(drawing);
				}
			}

			return (IIndex[])select.ToArray(typeof(IIndex));
		}

		#endregion

		#region RedrawRequest and UpdateViewBounds Methods

		// respond on redraw request
		// update view bounds and redraw
		protected void RedrawRequest()
		{
			// Bounds come first because a shown, hidden or re-indexed drawing can move the view.
			UpdateViewBounds();
			Redraw();
		}

		// upadate view bounds
		protected void UpdateViewBounds()
		{
			// View ignores an unchanged value, so this rescales only when the united bounds
			// actually move.
			View = GetViewBounds();
		}

		// calculate view bounds
		protected virtual ViewBounds GetViewBounds()
		{
			// result
			ViewBounds res = ViewBounds.Empty;
			// walk drawings
			foreach (IDrawing drawing in drawings) {
				// skip not show or not included in bounds
				if (!(drawing.Show && drawing.IncludeBounds)) {
					continue;
				}
				// calculate
				if (maxbounds && drawing is IIndex) {
					// cast to IIndex, use united bounds
					res.Increase(((IIndex)drawing).GetUnitedBounds());
				} else {
					// Without MaximumBounds an indexed drawing counts only its current entry, so
					// the view follows Index. With it, the united bounds keep the view fixed while
					// scrolling.
					res.Increase(drawing.GetBounds());
				}
			}
			// Empty when no drawing is both shown and included, which leaves the graph unscaled.
			return res;
		}

		#endregion
	}
}
