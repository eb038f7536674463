/*
 * Builds the chain of waypoint objects for one castle-to-castle path and steps a marcher along it.
 * CreatePath resolves waypoint ids and endpoints through CastleRoute's static table lookups, makes
 * one waypoint under this object per resolvable id, and hides the ones already passed. curStep
 * tracks where the marcher stands. MoveToStep fades out the previous waypoint when moving forward,
 * fades in the target when moving back, and returns the target's local position. Destory removes
 * every waypoint and clears both endpoints.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WallyAlDente.Json;
using PrideRo;

public class CastlePath : MonoBehaviour
{
	public List<CastleWayPoint> wayPointList;
	public CastleWayPoint wayPointPrefab;
	public string pathId;

	private string source;
	private string destination;

	/// <summary>
	/// curStep is the waypoint index the marcher is on, and maxStep is the last reachable index,
	/// worked out in CreatePath.
	/// </summary>
	private int curStep;
	private int maxStep;

	public string Origin
	{
		get{return source;}
		set{source = value;}
	}

	public string Terminal
	{
		get{return destination;}
		set{destination = value;}
	}

	public int MaxStep
	{
		get{return maxStep;}
	}

	public CastlePath(string pathid)
	{
		pathId = pathid;
	}

	public CastlePath()
	{
	}

	void Awake()
	{
	}

	void OnEnable ()
	{
	}

	void OnDisable ()
	{
		
	}

	void Start ()
	{

	}

	void Update ()
	{
	
	}

	public void SetContent(string pathid)
	{

	}

	public void Destory()
	{
		foreach(CastleWayPoint wp in wayPointList)
		{
			if(wp != null)
			{
				// DestroyImmediate removes each waypoint at once, so the list can be cleared
				// within the same call.
				DestroyImmediate(wp.gameObject);
			}
		}

		wayPointList.Clear();

		Origin = string.Empty;
		Terminal = string.Empty;
	}

	public void CreatePath(string pathid, int step = 0, bool needShow = true)
	{
		List<string> waypont;
		CastleRoute.GetWaypointsByPathId(pathid, out waypont);

		CastleRoute.GetPathOriginAndTerminal(pathid, out source, out destination);

		for(int i = 0; i < waypont.Count; i++)
		{
			// Empty ids, such as the one left by a trailing comma, are skipped. An id with no
			// table entry makes no waypoint, so wayPointList indices can run behind waypont
			// indices.
			if(!string.IsNullOrEmpty(waypont[i]))
			{
				CastleWayPoint cw = CreateWayPoint(CastleRoute.GetWayPoint(waypont[i]), needShow);
				if(cw != null)
				{
					wayPointList.Add(cw);
				}

				// Waypoints before the starting step are hidden; with step 2, the first two are
				// hidden.
				if(i < step && i < wayPointList.Count)
				{
					wayPointList[i].gameObject.SetActive(false);
				}
			}
		}

		curStep = step;
		// Example: 6 waypoints with step 2 gives 6 - 1 - 2 = 3, which is then clamped to the range
		// 0..5.
		maxStep = Mathf.Clamp(waypont.Count - 1 - step, 0, wayPointList.Count - 1);
	}

	/// <summary>
	/// Returns null when the table lookup found nothing. A new waypoint sits at local z -2 and is
	/// visible only if needShow is set.
	/// </summary>
	public CastleWayPoint CreateWayPoint(GDS_CastleWayPoint gds_wp, bool needShow)
	{
		if(gds_wp != null)
		{
			CastleWayPoint cw = UnityEngine.Object.Instantiate(wayPointPrefab) as CastleWayPoint;
			cw.gameObject.SetActive(needShow);
			cw.transform.parent = this.gameObject.transform;
			cw.transform.localPosition = new Vector3(0, 0, -2);
			cw.transform.localScale = new Vector3(1, 1, 1);
			cw.SetContent(gds_wp, true);
			return cw;
		}

		return null;
	}

	public Vector3 GetCurWaypointPosByStep(int step)
	{
		// The step is used directly as the list index. An out-of-range step logs an error and
		// returns the origin.
		if(step < wayPointList.Count)
		{
			int posInList = GetWayPointArrayIndex(step);
			return wayPointList[posInList].gameObject.transform.localPosition;
		}
		Debug.LogError("Error");
		return Vector3.zero;
	}

	int GetWayPointArrayIndex(int step)
	{
		return step;
	}

	public bool OnTheWay()
	{
		// True only strictly between step 0 and maxStep, so a marcher at the start or at the last
		// step is not counted as on the way.
		return curStep > 0 && curStep < maxStep;
	}

	public Vector3 MoveToStep(int step, out string wayPointName)
	{
		Vector3 retVector = Vector3.zero;
		wayPointName = string.Empty;

		int posInList = GetWayPointArrayIndex(step);
		// Moving forward to step n fades out waypoint n-1 and reports waypoint n's id.
		if(curStep < step)//move forward
		{
			if(posInList >= 0 && posInList < wayPointList.Count)
			{
				if(posInList - 1 >= 0)
				{
					wayPointList[posInList - 1].FadeOut();
				}

				wayPointName = wayPointList[posInList].gds_vo.id;

				retVector = wayPointList[posInList].gameObject.transform.localPosition;
			}
			else
			{
				Debug.LogError("Error, step:" + step);
				retVector = Vector3.zero;
			}
		}
		else if(curStep > step)//move backward
		{
			// Moving back needs posInList above 0, so going back to step 0 logs an error and
			// returns the origin.
			if(posInList > 0 && posInList < wayPointList.Count)
			{
				wayPointList[posInList].FadeIn();
				maxStep = Mathf.Clamp(maxStep++, 0, wayPointList.Count - 1);

				wayPointName = wayPointList[posInList].gds_vo.id;

				retVector = wayPointList[posInList].gameObject.transform.localPosition;
			}
			else
			{
				Debug.LogError("Error, step:" + step);
				retVector = Vector3.zero;
			}
		}
		else//no move
		{
			// Staying on the same step returns that waypoint's position without any fade.
			retVector = wayPointList[posInList].gameObject.transform.localPosition;
		}

		// curStep takes the requested step even when that step was out of range.
		curStep = step;

		return retVector;
	}
}
