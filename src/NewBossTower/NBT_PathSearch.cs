/*
 * Builds a straight-line route on a grid: it steps one unit along X until the X values match, then
 * along Y. Each step enqueues a new node, so the route leaves out the start and ends on the
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NewBossTower
{
	// 迷宮節點的尋徑
	public class NBT_PathSearch : IPathSearch
	{
		public NBT_PathSearch(){}

		// 地圖資料
		public int[] Map { get; set; }
		// 障礙點
		public HashSet<int> Barriers { get; set; }

		public readonly int Step = 1;

		public Queue<IPathNode> GetPath(IPathNode curPos, IPathNode targetPos, HashSet<IPathNode> Barriers)
		{
			// This is a reference comparison on the interface, so two distinct nodes with the same
			// coordinates give an empty queue, not null.
			if(curPos == targetPos)
				return null;

			Queue<IPathNode> path = new Queue<IPathNode>();

			IPathNode cur = new DungeonNode(curPos);
			IPathNode target = targetPos;

			// For example, going from X=5 to X=2 gives toX=-1 and enqueues X=4, 3, 2.
			int toX = target.X > cur.X ? Step : -Step;
			int i = 0;
			while(cur.X != target.X)
			{
				cur.X += toX;
				path.Enqueue(new DungeonNode(cur));

				// More than 100 steps on either axis throws.
				if(++i > 100)
					throw new System.Exception("Path Search Error : to much times");
			}

			int toY = target.Y > cur.Y ? Step : -Step;

			i = 0;
			while(cur.Y != target.Y)
			{
				cur.Y += toY;
				path.Enqueue(new DungeonNode(cur));

				if(++i > 100)
					throw new System.Exception("Path Search Error : to much times");
			}

			return path;
		}

		IPathNode FindNextNode(IPathNode curNode, IPathNode targetPos, HashSet<IPathNode> barriers)
		{
			if(curNode.X < targetPos.X)
			{
			}


			return null;
		}
	}
}
