namespace CastleSiege
{
	/**
	 * A one-way route between two nodes of the castle siege map; its weight is the route's length in steps.
	 */
	public class Edge
	{
		public readonly Node From;
		public readonly Node To;
		public readonly int Weight;

		public Edge(Node from, Node to, int weight)
		{
			From = from;
			To = to;
			Weight = weight;
		}
	}
}
