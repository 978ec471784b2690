using System;
using System.Drawing;

namespace Widgets
{
	//---------------------------------------------------
	// Redraw delegate
	// used for redraw request
	public delegate void RedrawDelegate();

	//---------------------------------------------------
	// IDrawing
	// base drawing interface
	public interface IDrawing
	{
		// show flag
		bool Show
		{
			get;
			set;
		}

		// include bounds in graph flag
		bool IncludeBounds
		{
			// When false, the drawing is still painted but does not widen the graph's view.
			get;
			set;
		}

		// get bounds
		ViewBounds GetBounds();

		// draw drawing
		void Draw(Graphics draw, GraphBase graph);

		// redraw event
		event RedrawDelegate RedrawRequired;
	}

	//---------------------------------------------------
	// IIndex
	// Index drawing. Alows for scroll.
	public interface IIndex : IDrawing
	{
		// get-set index
		int Index
		{
			// The current entry. Graphs bound only this entry unless MaximumBounds is set.
			get;
			set;
		}

		// get united bounds (bounds for each indexed drawing united)
		ViewBounds GetUnitedBounds();
	}

	//---------------------------------------------------
	// IName
	// Using with PlaneGraph class, allows for name to be assotiated with
	// drawing class. Select-Delete drawings by name later
	public interface IName : IDrawing
	{
		// get-set name
		string Name
		{
			// Compared with == when selecting or deleting by name, so matching is exact and
			// case-sensitive.
			get;
			set;
		}
	}
}
