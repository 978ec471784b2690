namespace Widgets
{
	//---------------------------------------------------
	// IName
	// Drawing name
	// use with PlaneGraph class to select/delete drawings
	public abstract class NameDrawingBase : DrawingBase, IName
	{
		// Name
		protected string name = null;

		#region IName Elements

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// No redraw is raised, because a name only matters for select and delete.
				name = value;
			}
		}

		#endregion
	}
}
