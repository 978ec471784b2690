namespace Widgets
{
	//---------------------------------------------------
	// IDrawing
	// Drawing base class
	public abstract class DrawingBase : IDrawing
	{
		// show flag
		protected bool show = true;
		// include bounds in a graph flag
		protected bool includebounds = true;

		// drawing bounds
		protected ViewBounds bounds = ViewBounds.Empty;

		// redraw delegate
		private RedrawDelegate redrawHandlers;

		#region IDrawing Elements

		// show flag
		public bool Show
		{
			get
			{
				return show;
			}
			set
			{
				// Every set raises RedrawRequired, even with an unchanged value. A collection
				// graph answers by recomputing its view bounds.
				show = value;
				// inform, that redraw needed
				Redraw();
			}
		}

		// include bounds in a graph flag
		public bool IncludeBounds
		{
			get
			{
				return includebounds;
			}
			set
			{
				includebounds = value;
				// inform, that redraw needed
				Redraw();
			}
		}

		// virtual bounds
		public virtual ViewBounds GetBounds()
		{
			// Subclasses fill bounds. Empty bounds are skipped when a graph unites them.
			return bounds;
		}

		// required for redraw
		public event RedrawDelegate RedrawRequired
		{
			add 
			{
				redrawHandlers += value;
			}
			remove
			{
				redrawHandlers -= value;
			}
		}

		// method, actually invoking an event fo owner to redraw graph
		protected void Redraw()
		{
			// With no subscriber, such as a drawing not yet added to a graph, the request is
			// dropped.
			if (redrawHandlers != null) {
				redrawHandlers();
			}
		}

		// abstract method
		public abstract void Draw(System.Drawing.Graphics draw, GraphBase graph);

		#endregion
	}
}
