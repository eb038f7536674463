namespace CastleSiege
{
	/**
	 * A castle (or a temporary spot on a route) in the castle siege map's graph; named by its castle id.
	 */
	public class Node
	{
		private string name;

		public Node(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}
	}
}
