/*
 * Drives a marker that walks between castles on a world map and keeps its march state: the current
 * leg (start, end, step, step count), the final destination, and the steps moved and steps needed
 * to reach it. SetContent must run first: it sets the mode, stores the shared castle config in
 * s_CastleGDS, seeds state from the user's castle data and builds a CastleRoute, then places the
 * marker. SetCastleDestination rebuilds the route for a new target, and MarchRequest or SaveDest
 * send the leg and counters to CastleSiegeProxy. MarchRequestSucc folds the reply back in, and
 * Update copies the state into CastleWorldMapView.castleVo every frame. Static helpers read castle
 * config, and GetCurDijkstra builds a bidirectional graph from it.
 */
using UnityEngine;
using System.Collections.Generic;
using CastleSiege;

public class CastleMarcher : MonoBehaviour {
	/// <summary>
	/// IN_WORLDMAP shows the marker and route; IN_MARCHING, chosen when SetContent gets no world
	/// map view, hides them.
	/// </summary>
	public enum MarcherMode
	{
		IN_WORLDMAP = 0,
		IN_MARCHING,
		MAX
	}

	public CastleRoute castleRoutePrefab;
	public CastleRoute curRoute;
	private string reachedCastleID;
	public UISprite charSprite;
	public CastleWorldMapView worldParent;
	
	public  Dijkstra castleDijkstra = null;
	
	/// <summary>
	/// Shared by every instance and by the static lookups; the lookups read castleList without a
	/// null check on this field, except GetCastleName, so it must be set first.
	/// </summary>
	public static CastleGDS s_CastleGDS = null;
		
	public Dictionary<string, Node> s_NodesDict = new Dictionary<string, Node>();
	public List<Node> NodeList = new List<Node>();
	public List<Edge> EdgeList = new List<Edge>();

	private string curPathStart = string.Empty;
	private string curPathEnd = string.Empty;
	private string curRouteTerminal;
	
	private int curPathStep;
	private int curPathTotalStep;
	/// <summary>
	/// Steps needed for the whole trip to curRouteTerminal; together with TotalMovedStep it gives
	/// GetMoveProgress.
	/// </summary>
	private int TotalStepsToDest;
	private int TotalMovedStep;
	public MarcherMode marchMode = MarcherMode.IN_WORLDMAP;
	void Awake()
	{
		
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		
	}
	
	void Start () {
	}	
	
	void Update () {
		// Runs every frame so the shared castleVo always holds this marcher's latest leg and
		// counters.
		UpdateMarcherRouteInfo();
	}
	
	public Vector3 Pos
	{
		get { return transform.localPosition; }
	}
	
	public string Terminal
	{
		get { return curRouteTerminal; }
		set { SetCastleDestination(value);}
	}
	public string GetUserDestination()
	{
		return curRouteTerminal;
	}
	
	public void UpdateRouteTerminal(string termi)
	{
		curRouteTerminal = termi;
	}

	/// <summary>
	/// Rebuilds only when the target changes or the stored terminal is the string "0", which resets
	/// the moved count and recomputes the steps to the destination.
	/// </summary>
	public void SetCastleDestination(string to)
	{
		if(to != curRouteTerminal || curRouteTerminal == "0")
		{
			TotalMovedStep = 0;
			UpdateRouteTerminal(to);

			CreateMarcherRoute(curPathStart, curPathEnd, curRouteTerminal, curPathStep, curPathTotalStep);
			CalcTotalStepsToDest();
			
			// A leg end of "0" is replaced by the new terminal, so the leg points at the chosen
			// destination.
			if(curPathEnd ==  "0")
			{
				curPathEnd = curRouteTerminal;
			}			
			
			if(marchMode == CastleMarcher.MarcherMode.IN_WORLDMAP)
			{
				ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", "castle_worldmap_march");
				// The enter button stays visible only when the castle reached is not type 0, the
				// gate type; with no castle reached it is hidden.
				if(!string.IsNullOrEmpty(reachedCastleID))
				{
					if(GetCastleType(reachedCastleID) == 0)
						ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "castle_worldmap_enter");
				}
				else
					ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "castle_worldmap_enter");
			}	
		}		
	}
	
	/// <summary>
	/// Shows the march button only while a path remains, and the enter button only for type 1
	/// castles when no route is set; with an empty id it shows march and hides enter.
	/// </summary>
	public void  ReachedCastle(string castleid)
	{
		
		reachedCastleID = castleid;
		if(marchMode == CastleMarcher.MarcherMode.IN_WORLDMAP)
		{
			if(!string.IsNullOrEmpty(reachedCastleID))
			{
				if(curRoute.GetCurPath() == null)
				{
					ShowToolBarByTag(false, "castle_worldmap_march");
				}
				if(GetCastleType(reachedCastleID) == 1)
				{						
					ShowToolBarByTag(!HasRoute(), "castle_worldmap_enter");
				}
				else
				{
					ShowToolBarByTag(false, "castle_worldmap_enter");
				}
			}
			else
			{
				ShowToolBarByTag(true, "castle_worldmap_march");
				ShowToolBarByTag(false, "castle_worldmap_enter");
			}
		}
	}
	
	private void ShowToolBarByTag(bool show, string tag)
	{
		if(string.IsNullOrEmpty(tag))
			return;
		
		if(show == true)
			ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", tag);
		else
			ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", tag);
	}
	
	public bool HasRoute()
	{
		return curRoute != null && curRoute.GetCurPath() != null;
	}
	
	public void EnterCastle()
	{
		CastleSiegeProxy proxy = ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
		proxy.getEnterCastleStatus(reachedCastleID, new CompleteCallBack<CastleInfoVO>(proxy.popAndEnterCastle));
	}
	
	/// <summary>
	/// An id missing from the config, or an empty list, counts as a gate and gives true.
	/// </summary>
	public static bool IsGate(string castleid)
	{
		if(s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach(GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{			
				if(cInfo.id.ToString() == castleid)
				{									
					if(cInfo.type == 0)
						return true;
					else
						return false;
				}
			}		
		}
		return true;
	}

	//-1:null, 0:gate, 1:castle
	public static int GetCastleType(string castleid)
	{
		if(s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach(GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{			
				if(cInfo.id.ToString() == castleid)
				{									
					return cInfo.type;				
				}
			}		
		}
		return -1;
	}
	
	public void ShowRoute(bool show)
	{
		if(curRoute != null && curRoute.gameObject != null)
		{
			curRoute.gameObject.SetActive(show);
		}
	}	
	
	/// <summary>
	/// Falls back to "castle_100" when the id is not found.
	/// </summary>
	public static string GetCastleSceneName(string castleid)
	{
		if(s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach(GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{			
				if(cInfo.id.ToString() == castleid)
					return cInfo.sceneName;
			}		
		}
		return "castle_100";
	}
		
	
	public string ReachedCastleID 
	{
		get { return reachedCastleID; }
	}
	
	public void DestoryRoute()
	{
		if(curRoute!= null)
		{
			curRoute.Destory();
			GameObject.Destroy(curRoute.gameObject);
		}
		curRoute = null;
	}
	
	/// <summary>
	/// Reuses the existing route object after clearing it, and instantiates the prefab only when
	/// none exists; the route is parented under the sibling "RouteRoot" with local position zero
	/// and scale one.
	/// </summary>
	public void CreateMarcherRoute(string from = "", string to = "", string routeTerminal = "", int step = 0, int totalStep = 0)
	{
		if(curRoute != null)
			curRoute.Destory();
		else
			curRoute = GameObject.Instantiate(castleRoutePrefab) as CastleRoute;
		
		curRoute.gameObject.SetActive(marchMode == MarcherMode.IN_WORLDMAP);
		curRoute.transform.parent = gameObject.transform.parent.Find("RouteRoot");
		curRoute.transform.localPosition = new Vector3(0, 0, 0);
        curRoute.transform.localScale = new Vector3(1f,1f,1f);
		curRoute.CreateRoute(this, from, to, routeTerminal, step, totalStep);
	}

	public void SetMarcherPosition(CastleSiegeVO vo)
	{
		if(curRoute != null)
		{
			Vector3 pos = curRoute.GetMarcherPosition(vo.userCastle);
			gameObject.transform.localPosition = pos;
			curRoute.UpdatePath(vo.userCastle);
		}
	}
	
	/// <summary>
	/// Only a finished leg, where step equals totalSteps, collapses the leg onto its end point with
	/// zero steps, so the next route starts from there.
	/// </summary>
	public void UpdateCurrentRoutInfo(UserCastle vo)
	{	
		if(vo.step == vo.totalSteps)
		{
			curPathStart = vo.to;
			curPathEnd = vo.to;
			curPathStep = 0;
			curPathTotalStep = 0;
		}
	}
	
	public void UpdateMarcherRouteInfo()
	{
		if(CastleWorldMapView.castleVo != null && CastleWorldMapView.castleVo.userCastle != null )
		{
			CastleWorldMapView.castleVo.userCastle.destination = curRouteTerminal;
			CastleWorldMapView.castleVo.userCastle.from = curPathStart;
			CastleWorldMapView.castleVo.userCastle.to = curPathEnd;
			CastleWorldMapView.castleVo.userCastle.step = curPathStep;
			CastleWorldMapView.castleVo.userCastle.totalSteps = curPathTotalStep;
			CastleWorldMapView.castleVo.userCastle.totalMovedSteps = TotalMovedStep;
			CastleWorldMapView.castleVo.userCastle.totalStepsToDest = TotalStepsToDest;
		}
	}
	
	public void MarchRequest()
	{
		if(HasRoute())
		{		
			CastlePath lastPath = curRoute.GetCurPath();
			string origin = lastPath.Origin;
			string terminal = lastPath.Terminal;
			CastleSiegeProxy proxy = ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
			// The server gets the current leg's ends, the final destination and both counters as
			// strings.
			proxy.march(new object[]{origin, terminal, curRouteTerminal, TotalMovedStep.ToString(), TotalStepsToDest.ToString()});

		}
	}
	
	public void SaveDest()
	{
		if(HasRoute())
		{		
            CastlePath lastPath = curRoute.GetCurPath();
			string origin = lastPath.Origin;
			string terminal = lastPath.Terminal;
			CastleSiegeProxy proxy = ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
			proxy.changeDestination(origin, terminal, curRouteTerminal, TotalMovedStep.ToString(), TotalStepsToDest.ToString());

		}
	}
	
	/// <summary>
	/// Moved steps are clamped to the destination total before use, so walkVO.step is at most 3;
	/// for example 5 moved of 8 gives 5 - 8 + 3 = 0. TotalStepsToDest is only ever lowered by a
	/// reply, never raised.
	/// </summary>
	public CastleWalkVO MarchRequestSucc(CastleMoveVO vo)
	{
		CastleWalkVO walkVO = new CastleWalkVO();
		if(vo.userCastle.totalMovedSteps > vo.userCastle.totalStepsToDest)
			vo.userCastle.totalMovedSteps = vo.userCastle.totalStepsToDest;
        walkVO.step = vo.userCastle.totalMovedSteps - vo.userCastle.totalStepsToDest + 3;
		walkVO.moveSucc = vo.moveSucc;
		walkVO.type = vo.userCastle.moveType;
		
		UpdateCurPathInfo(vo.userCastle);
		TotalMovedStep = vo.userCastle.totalMovedSteps;
		if(vo.userCastle.totalStepsToDest < TotalStepsToDest)
			TotalStepsToDest = vo.userCastle.totalStepsToDest;
		curRoute.UpdatePath(vo.userCastle);
		walkVO.reachedCastleID = reachedCastleID;
		
		return walkVO;
	}
	
	private void CalcTotalStepsToDest()
	{
		TotalStepsToDest = curRoute.GetRouteTotalSteps();		
	}

	public void  DoMarch(Vector3 to)
	{
		Vector3 tmp = gameObject.transform.localPosition;
		// A marker still at the local origin snaps straight to the target; any other position
		// eases there over 1.2 seconds.
		if(Mathf.Approximately(tmp.magnitude, (Vector3.zero).magnitude))
			gameObject.transform.localPosition = to;
		else
			iTween.ValueTo(gameObject, iTween.Hash("from",tmp, "to",to , "easetype", iTween.EaseType.easeInOutSine, "time",1.2f, "onupdate", "ChangeMracherPosition"));
	}
	
	public void ChangeMracherPosition(Vector3 value)
	{
		gameObject.transform.localPosition = value;
	}
	
	public void ShowMarcher(bool show)
	{
		charSprite.gameObject.SetActive(show);
	}
	
	public void Show(bool show)
	{
		ShowMarcher(show);
		ShowRoute(show);
	}
	public void SetContent(CastleSiegeVO vo, CastleWorldMapView worldMap = null)
	{
		if(worldMap != null)
			marchMode = MarcherMode.IN_WORLDMAP;
		else
			marchMode = MarcherMode.IN_MARCHING;
		
		ShowMarcher(marchMode == MarcherMode.IN_WORLDMAP);
		
		worldParent = worldMap;
		
		if(vo.castleGDS != null)
		{
			s_CastleGDS = vo.castleGDS;
		}
		
		// Server data overwrites the destination; if it is empty the leg end is used as the
		// terminal.
		UpdateCurPathInfo(vo.userCastle);
		if(string.IsNullOrEmpty(curRouteTerminal))
		{
			curRouteTerminal = curPathEnd;
		}	
		
		CreateMarcherRoute(curPathStart, curPathEnd, curRouteTerminal, curPathStep, curPathTotalStep);
		SetMarcherPosition(vo);
	}

	void UpdateCurPathInfo(UserCastle uv)
	{
		curRouteTerminal = uv.destination;
		curPathStart = uv.from;
		curPathEnd = uv.to;
		curPathStep = uv.step;
		curPathTotalStep = uv.totalSteps;
		// Arriving at the final destination at the end of a nonzero leg resets both counters on
		// the incoming data to zero before they are copied.
		if(curPathEnd == curRouteTerminal && curPathStep>0 && curPathTotalStep==curPathStep )
		{
			uv.totalStepsToDest = 0 ;
			uv.totalMovedSteps = 0;
		}
		TotalMovedStep = uv.totalMovedSteps ;
		TotalStepsToDest = uv.totalStepsToDest ;
	}
	
	/// <summary>
	/// Each route row adds two edges, one per direction, with the same step cost. Dictionary.Add
	/// throws on a repeated castle id, and the indexer throws if a route names an id not in the
	/// castle list.
	/// </summary>
	public void InitDijkstar()
	{
		if(s_CastleGDS != null)
		{
			if(s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
			{
				foreach(GDS_CastleInfo cInfo in s_CastleGDS.castleList)
				{
					s_NodesDict.Add(cInfo.id.ToString(), new Node(cInfo.id.ToString()));	
					NodeList.Add(s_NodesDict[cInfo.id.ToString()]);	
				}
			}
			
			if(s_CastleGDS.castleRoute != null && s_CastleGDS.castleRoute.Length > 0)
			{
				foreach(GDS_CastleRoute cr in s_CastleGDS.castleRoute)
				{
					EdgeList.Add(new Edge(s_NodesDict[cr.castleId_1.ToString()], s_NodesDict[cr.castleId_2.ToString()], cr.step));
					EdgeList.Add(new Edge(s_NodesDict[cr.castleId_2.ToString()], s_NodesDict[cr.castleId_1.ToString()], cr.step));
				}
			}
		}		
	}

	/// <summary>
	/// Destroys any previous Dijkstra and clears the node map before rebuilding it from
	/// s_CastleGDS.
	/// </summary>
	public Dijkstra GetCurDijkstra()
	{
		if(castleDijkstra != null)
		{
			castleDijkstra.Destory();
			castleDijkstra = null;
			s_NodesDict.Clear();
		}
		InitDijkstar();
		castleDijkstra = new Dijkstra(EdgeList, NodeList);
		return castleDijkstra;
	}
	
	/// <summary>
	/// Percent of the trip done, rounded down: 3 of 8 steps gives 37.5, so 37. With no steps to the
	/// destination it reports 100.
	/// </summary>
	public int GetMoveProgress()
	{
		if(TotalStepsToDest > 0)
		{
			float val = TotalMovedStep*100.0f/TotalStepsToDest;
			return (int)Mathf.Floor(val);
		}
		return 100;
	}
	
	/// <summary>
	/// Returns an empty string when the config or the id is absent; a repeated id would yield the
	/// name of the last match.
	/// </summary>
	public static string GetCastleName(string castleId)
	{
		string cName = string.Empty;

		if(s_CastleGDS != null && s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach(GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{			
				if(cInfo.id.ToString() == castleId)
				{	
					cName = DataStr.getString(cInfo.name);
				}
			}		
		}
		return cName;
	}
	
	public string GetTerminalCastleName()
	{
		return GetCastleName(curRouteTerminal);
	}
	
	public static string GetFactionName(int id)
	{
		// The id is zero-padded to two digits, so 3 gives the key "castle.factionName_03".
		string name = "castle.factionName_" + id.ToString("00");
		return DataStr.getString(name);
	}
	
	public static string GetCastleStateDescription(int state)
	{
		string name = "castle.view.state_" + state.ToString("00");
		return DataStr.getString(name);
	}
	
	public static string GetCastleStateSprite(int state)
	{
		return "castle_state_" + state;
	}
	
	public static string GetCastleCityLigthSpriteName(int territory)
	{
		return "castle_city_light_" + territory.ToString();
	}
	
	public static string GetCastleCitySpriteName(int territory)
	{
		return "castle_city_" + territory.ToString();
	}

	public static string GetCastleClanSprite(int clan, bool small = true)
	{
		string spName;
		if(small)
			spName = string.Format("castle_clan_{0}_s", clan);
		else
			spName = string.Format("castle_clan_{0}_big", clan);
		
		return spName;
	}
	
	public static float GetStateLeftTime(int state, float startTime)
	{		
		float leftTime = startTime;
		return leftTime;	
	}
	
	/// <summary>
	/// Config durations are in hours and are returned in seconds: 2 hours gives 7200. States
	/// without a duration return 0.
	/// </summary>
	public static float GetStateDurationTime(CastleStatus state)
	{
		float time = 0.0f;
		if( state == CastleStatus.PREPARE)
			time = CastleSiegeProxy.castleSiegeDataPack.castleCommon.siegeTime; 
		else if( state == CastleStatus.COMBAT)
			time = CastleSiegeProxy.castleSiegeDataPack.castleCommon.combatTime; 
		else if( state == CastleStatus.RECOVER)
			time = CastleSiegeProxy.castleSiegeDataPack.castleCommon.recoveryTime; 
		else if( state == CastleStatus.CLAIMING)
			time = CastleSiegeProxy.castleSiegeDataPack.castleCommon.claimTime; 
		else if( state == CastleStatus.PROTECTION)
			time = CastleSiegeProxy.castleSiegeDataPack.castleCommon.protectionTime; 
		else
			time = 0;
		
		return time*3600f;// hour to second
	}
}
