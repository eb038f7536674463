/*
 * A path-finding contract over IPathNode cells, given a set of barrier nodes.
 */
using System.Collections.Generic;

namespace NewBossTower
{
	// 從目前位置走到目標位置要經過的節點 (不含起點)
	public interface IPathSearch
	{
		Queue<IPathNode> GetPath(IPathNode curPos, IPathNode targetPos, HashSet<IPathNode> Barriers);
	}
}
