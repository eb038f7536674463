using System.Collections.Generic;

namespace CastleSiege
{
	/**
	 * Shortest path search over the castle siege map (the marcher's routes). It works on the lists it is
	 * given (AddPath adds to them, Destory empties them), so the owner refills the same lists for a new search.
	 */
	public class Dijkstra
	{
		private List<Edge> edges;
		private List<Node> nodes;

		public Dijkstra(List<Edge> edges, List<Node> nodes)
		{
			this.edges = edges;
			this.nodes = nodes;
		}

		/** Adds (temporary) nodes and the edges that link them to the map. */
		public void AddPath(List<Edge> newEdges, List<Node> newNodes)
		{
			foreach (Node n in newNodes)
			{
				if (!nodes.Contains(n))
				{
					nodes.Add(n);
				}
			}
			edges.AddRange(newEdges);
		}

		/** The nodes one edge away from node, nearest first. */
		public List<Node> getNeighbors(Node node)
		{
			List<Edge> outgoing = new List<Edge>();
			foreach (Edge e in edges)
			{
				if (e.From == node && !outgoing.Exists(o => o.To == e.To))
				{
					outgoing.Add(e);
				}
			}
			outgoing.Sort((a, b) => a.Weight.CompareTo(b.Weight));
			return outgoing.ConvertAll(e => e.To);
		}

		/**
		 * The shortest path from -> to, both ends included ([from] when they are the same, empty when to
		 * cannot be reached); with adjacentOnly only its first step (from and the next node).
		 */
		public List<Node> getAdjacentOrNearestPathFromTo(Node from, Node to, bool adjacentOnly)
		{
			Dictionary<Node, int> dist = new Dictionary<Node, int>();
			Dictionary<Node, Node> previous = new Dictionary<Node, Node>();
			List<Node> open = new List<Node>();
			dist[from] = 0;
			open.Add(from);

			while (open.Count > 0)
			{
				Node cur = open[0];
				foreach (Node n in open)
				{
					if (dist[n] < dist[cur])
					{
						cur = n;
					}
				}
				open.Remove(cur);
				if (cur == to)
				{
					break;
				}

				foreach (Edge e in edges)
				{
					if (e.From != cur)
					{
						continue;
					}
					int d = dist[cur] + e.Weight;
					int old;
					if (!dist.TryGetValue(e.To, out old))
					{
						dist[e.To] = d;
						previous[e.To] = cur;
						open.Add(e.To);
					}
					else if (d < old && open.Contains(e.To))
					{
						dist[e.To] = d;
						previous[e.To] = cur;
					}
				}
			}

			List<Node> path = new List<Node>();
			if (!dist.ContainsKey(to))
			{
				return path;
			}
			for (Node n = to; n != from; n = previous[n])
			{
				path.Add(n);
			}
			path.Add(from);
			path.Reverse();

			if (adjacentOnly && path.Count > 2)
			{
				path.RemoveRange(2, path.Count - 2);
			}
			return path;
		}

		/** Empties the map (the lists given to it). */
		public void Destory()
		{
			edges.Clear();
			nodes.Clear();
		}
	}
}
