/*
 * Builds and tracks a marcher's route as a list of CastlePath segments between castles.
 * CreateRoute asks the marcher's Dijkstra graph for a node sequence and creates one segment per
 * consecutive pair, with an id made by joining the two node names. When the marcher is partway
 * along an edge, a temporary node is inserted first so the search starts from that spot.
 * pathList[0] is the current segment: marching, position queries and UpdatePath all act on it, and
 * UpdatePath drops it once its end is reached. The static helpers resolve path endpoints and
 * waypoints from CastleMarcher.s_CastleGDS.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WallyAlDente.Json;
using PrideRo;
using CastleSiege;

public class CastleRoute : MonoBehaviour {
	public CastlePath castlePathPrefab;
	public List<CastlePath> pathList;
	public CastleMarcher marcherParent;
	private string desination;
	public int routeTotalSteps;
	public string Terminal
	{
		get
		{
			// Reading Terminal takes the last segment's end whenever a segment exists, so a value
			// that was set is returned only while pathList is empty.
			if(pathList.Count > 0)
			{
				desination = pathList[pathList.Count - 1].Terminal;
			}
			return desination;
		}

		set
		{
			desination = value;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Destory()
	{
		foreach(CastlePath cp in pathList)
		{
			// Each segment clears its own waypoints before its object is destroyed.
			cp.Destory();
			DestroyImmediate(cp.gameObject);
		}

		pathList.Clear();
		Terminal = string.Empty;
	}

	/// <summary>
	/// Progress along the from-to edge is step out of totalSteps, and terminal names the
	/// destination node. A null marcher leaves the route unchanged. The marcher is stored first
	/// because CreatePath reads its mode.
	/// </summary>
	public void CreateRoute(CastleMarcher marcher, string from, string to, string terminal = "", int step = 0, int totalSteps = 0)
	{
		if(marcher == null)
		{
			return;
		}

		marcherParent = marcher;

		Dijkstra dj = marcher.GetCurDijkstra();
		string pathid = string.Empty;

		// A "0" destination routes to the first neighbour of from that the graph reports, and that
		// neighbour becomes the route terminal.
		if(to == "0")//back to the castle
		{
			List<Node> resList = dj.getNeighbors(marcher.s_NodesDict[from]);
			if(resList.Count > 0)
			{
				pathid = from + resList[0].Name;
			}
			CreatePath(pathid, 0);
			if(resList.Count > 0)
			{
				marcherParent.UpdateRouteTerminal(resList[0].Name);
			}
		}
		else
		{
			// A temporary node is used only when step is above 0 and no more than totalSteps. At
			// step 0 the search starts from the from node itself.
			bool needGenerateTempNode = step > 0 && step <= totalSteps;

			if(needGenerateTempNode)
			{
				List<Node> tempnodes;
				List<Edge> tempedges;
				Node temp_from = GenerateTempNodes(from, to, step, totalSteps, out tempnodes, out tempedges);
				if(tempedges != null && tempnodes != null)
				{
					dj.AddPath(tempedges, tempnodes);
				}
				else
				{
					Debug.LogError("null!");
				}

				// The search result starts at the temporary node, so its second node shows which
				// way the first segment runs.
				List<Node> res = dj.getAdjacentOrNearestPathFromTo(temp_from, marcher.s_NodesDict[terminal], false);

				string pathidstr = string.Empty;
				int addstep = 0;
				for(int i = 0; i < res.Count; i++)
				{
					if(res.Count >= 2 && i + 1 < res.Count)
					{
						if(i == 0)
						{
							// Heading back to from gives segment to+from, with totalSteps - step
							// already covered; step 2 of 5 gives 3. Heading on to to keeps segment
							// from+to with step 2.
							if(res[1].Name == from)
							{
								pathidstr = to + from;
								addstep = totalSteps - step;
							}
							else if(res[1].Name == to)
							{
								pathidstr = from + to;
								addstep = step;
							}
						}
						else
						{
							// Every segment after the first starts at step 0.
							addstep =  0;
							pathidstr = res[i].Name + res[i + 1].Name;
						}
						CreatePath(pathidstr, addstep);
					}
				}
			}
			else
			{
				int addStep = step;

				// Without a temporary node, only the segment equal to from+to keeps the given
				// step, and the others start at 0.
				List<Node> res = dj.getAdjacentOrNearestPathFromTo(marcher.s_NodesDict[from], marcher.s_NodesDict[terminal], false);
				for(int i = 0; i < res.Count; i++)
				{
					if(i + 1 < res.Count)
					{
						pathid = res[i].Name + res[i + 1].Name;
						if(pathid == from + to)
						{
							addStep = step;
						}
						else
						{
							addStep = 0;
						}
						CreatePath(pathid, addStep);
					}
					else
					{
						break;
					}
				}
			}
		}
	}

	public int GetRouteTotalSteps()
	{
		// Adds up each segment's maxStep; segments with 3 and 4 give 7.
		int retSteps = 0;
		foreach(CastlePath cp in pathList)
		{
			retSteps += cp.MaxStep;
		}

		return retSteps;
	}

	public Node GenerateTempNodes(string from, string to, int step, int totalSteps, out List<Node> nodeList, out List<Edge> edgeList)
	{
		nodeList = new List<Node>();
		edgeList = new List<Edge>();

		string generateStep = string.Format("{0:d2}", step.ToString());
		// The temporary node's name joins from, to and the step text with commas.
		string currentTerminal = from + "," + to + "," + generateStep;

		Node tempNode = new Node(currentTerminal);
		nodeList.Add(tempNode);

		// Edge weights are the steps to each end. Step 2 of 5 gives weight 2 toward from and 3
		// toward to.
		edgeList.Add(new Edge(tempNode, marcherParent.s_NodesDict[from], step));
		edgeList.Add(new Edge(tempNode, marcherParent.s_NodesDict[to], totalSteps - step));

		return tempNode;
	}

	public void CreatePath(string pathid, int step = 0)
	{
		// A segment's object and its waypoints are visible only while the marcher is in world-map
		// mode, and the path id is added to the object name. This relies on marcherParent, which
		// CreateRoute sets.
		if(castlePathPrefab != null)
		{
			CastlePath cp = UnityEngine.Object.Instantiate(castlePathPrefab) as CastlePath;
			cp.gameObject.SetActive(marcherParent.marchMode == CastleMarcher.MarcherMode.IN_WORLDMAP);
			cp.gameObject.name += pathid;
			cp.transform.parent = this.gameObject.transform;
			cp.transform.localPosition = new Vector3(0, 0, 0);
			cp.transform.localScale = new Vector3(1, 1, 1);
			cp.CreatePath(pathid, step, marcherParent.marchMode == CastleMarcher.MarcherMode.IN_WORLDMAP);
			pathList.Add(cp);
		}

	}

	public CastlePath GetCurPath()
	{
		if(pathList != null && pathList.Count > 0)
		{
			return pathList[0];
		}

		return null;
	}

	public void UpdatePath(UserCastle vo)
	{
		// The cases are checked in order. First, the current segment is finished and its endpoints
		// match vo: it is removed and arrival at vo.to is reported. Next, a same-castle move at
		// its last step reports vo.to. Then step 0 of a move with steps reports arrival back at
		// vo.from. Anything else reports no castle.
		CastlePath cp = GetCurPath();
		if(cp != null
		   && cp.Origin == vo.from
		   && cp.Terminal == vo.to
		   && vo.step == vo.totalSteps)
		{
			pathList[0].Destory();
			DestroyImmediate(pathList[0].gameObject);
			pathList[0] = null;
			pathList.RemoveAt(0);
			marcherParent.ReachedCastle(vo.to);
			marcherParent.UpdateCurrentRoutInfo(vo);
		}
		else if(vo.from == vo.to && vo.step == vo.totalSteps)
		{
			marcherParent.ReachedCastle(vo.to);
		}
		else if(vo.totalSteps > 0 && vo.step == 0)//back
		{
			marcherParent.ReachedCastle(vo.from);
		}
		else
		{
			marcherParent.ReachedCastle(string.Empty);
		}
	}

	/// <summary>
	/// A path id is matched first against a route's id, giving ends in stored order. Failing that,
	/// it is matched against castleId_2 followed by castleId_1. For castles 3 and 7, "73" matches
	/// the second loop and gives ori "7" and end "3". With no match, both stay empty.
	/// </summary>
	public static void GetPathOriginAndTerminal(string pathid, out string ori, out string end)
	{
		ori = string.Empty;
		end = string.Empty;

		if(CastleMarcher.s_CastleGDS != null && CastleMarcher.s_CastleGDS.castleRoute != null)
		{
			foreach(GDS_CastleRoute gds in CastleMarcher.s_CastleGDS.castleRoute)
			{
				if(gds != null)
				{
					if(gds.id.ToString() == pathid)
					{
						ori = gds.castleId_1.ToString();
						end = gds.castleId_2.ToString();
						return;
					}
				}
			}

			foreach(GDS_CastleRoute gds in CastleMarcher.s_CastleGDS.castleRoute)
			{
				if(gds != null)
				{
					if(gds.castleId_2.ToString() + gds.castleId_1.ToString() == pathid)
					{
						ori = gds.castleId_2.ToString();
						end = gds.castleId_1.ToString();
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same two-pass match, and a reversed match returns the waypoints in reverse order.
	/// </summary>
	public static void GetWaypointsByPathId(string pathid, out List<string> wpList)
	{
		wpList = new List<string>();

		if(CastleMarcher.s_CastleGDS != null && CastleMarcher.s_CastleGDS.castleRoute != null)
		{
			foreach(GDS_CastleRoute gds in CastleMarcher.s_CastleGDS.castleRoute)
			{
				if(gds != null)
				{
					if(gds.id.ToString() == pathid)
					{
						GetWaypointList(gds.wayPoints, out wpList, false);
						return;
					}
				}
			}

			foreach(GDS_CastleRoute gds in CastleMarcher.s_CastleGDS.castleRoute)
			{
				if(gds != null)
				{
					if(gds.castleId_2.ToString() + gds.castleId_1.ToString() == pathid)
					{
						GetWaypointList(gds.wayPoints, out wpList, true);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the string's outer ends are trimmed before splitting on commas, and empty items are
	/// kept; "4,5," yields 4, 5 and an empty id. The out list and the return value are the same
	/// list.
	/// </summary>
	public static List<string> GetWaypointList(string waypointStr, out List<string> wpList, bool bReverse)
	{
		wpList = new List<string>();

		waypointStr = waypointStr.Trim();
		string[] wps = waypointStr.Split(new char[]{','});
		foreach(string s in wps)
		{
			wpList.Add(s);
		}

		if(bReverse)
		{
			wpList.Reverse();
		}

		return wpList;
	}

	/// <summary>
	/// Scans the waypoint table in order and returns null when no id matches.
	/// </summary>
	public static GDS_CastleWayPoint GetWayPoint(string id)
	{
		foreach(GDS_CastleWayPoint gds_cwp in CastleMarcher.s_CastleGDS.castleWayPoints)
		{
			if(gds_cwp.id.ToString() == id)
			{
				return gds_cwp;
			}
		}

		return null;
	}

	public Vector3 GetMarcherPosition(UserCastle uc)
	{
		Vector3 retVector = Vector3.zero;

		// With a current segment, the position is that segment's waypoint at uc.step. With none, a
		// finished same-castle move gives the castle's position, and any other case gives the
		// origin.
		if(GetCurPath() != null)
		{
			retVector = GetCurPath().GetCurWaypointPosByStep(uc.step);
		}
		else if(uc.from == uc.to && uc.totalSteps == uc.step)
		{
			retVector = CastleSiegeProxy.GetCastlePosition(Convert.ToInt32(uc.from));
		}

		return retVector;
	}

	public Vector3 MarchToStep(int step, out string waypointid)
	{
		// Moves only along the current segment. With no segment, the id is empty and the position
		// is the origin.
		if(GetCurPath() != null)
		{
			return GetCurPath().MoveToStep(step, out waypointid);
		}
		waypointid = string.Empty;
		return Vector3.zero;
	}
}
