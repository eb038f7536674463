/*
 * Lays out and updates one side of the battleground as a grid of building widgets, stored
 * row-major at row * ColNum + column. SetContent instantiates every building and positions it,
 * mirroring x on the enemy side; RefreshContent later reuses those widgets with new data. On the
 * enemy side, CheckHidden builds a bitset of revealed cells, and every cell whose bit is clear is
 * drawn in fog. The side also relays indicators, player counts, life points and dirty flags to its
 * buildings.
 */
using UnityEngine;
using System;

public class GVGBattleGroundSide : MonoBehaviour
{
	public GvGBuilding BuildingPrefab;
	public GameObject BuildingsRoot;

	int RowNum;
	int ColNum;
	/// <summary>
	/// Row-major grid of widgets, allocated once by the first SetContent; every other method
	/// indexes it with GetIndex.
	/// </summary>
	GvGBuilding[] Buildings;

	/// <summary>
	/// Local bounds of all widgets under BuildingsRoot, recomputed during SetContent; it starts as
	/// a zero-size box at the origin.
	/// </summary>
	public Bounds BuildingsAreaInLocal;

	/// <summary>
	/// Returns the highest column holding a living building, minus one, so a side with no living
	/// building yields -1; FTE mode always yields 0.
	/// </summary>
	private int GetMaxHiddenColumn(GvGBattleGroundBattleBuildingsInfo info)
	{
		int retVal = 0;
		if(DServerConnection.enableFTEServer){
			return 0;
		}
		foreach (GvGBuildingData b in info.Buildings) {
			if(b != null&&b.LifePoint>0){
				int col = GetColumn(b);
				if(retVal < col){
					retVal = col;
				}
			}
		}
		retVal--;
		return retVal;
	}

	private int[] CheckHidden(GvGBattleGroundBattleBuildingsInfo info, bool bIsPlayerSide = false)
	{
		int size = info.Buildings.Length;
		// One bit per cell, 32 cells per int: 40 buildings need (40 + 31) / 32 = 2 ints, and cell
		// 37 is bit 5 of word 1.
		int[] checkIds = new int[(size + 32 - 1) / 32];
        {
			int index_of_lack_of_hall;
			int index_of_market;
			int index_of_hall;
			// Three cells are always revealed: rows 0, 1 and 2 in column 0 for the player side, or
			// in the last column for the enemy side.
			if(bIsPlayerSide){
				index_of_lack_of_hall = 0 * ColNum;
				index_of_market = 1 * ColNum;
				index_of_hall = 2 * ColNum;
			}else{
				index_of_lack_of_hall = 0 * ColNum + ColNum - 1;    // block, right most
				index_of_market = 1 * ColNum + ColNum - 1;          // block, right most
				index_of_hall = 2 * ColNum + ColNum - 1;            // free, right most
			}
			checkIds[index_of_lack_of_hall / 32] |= 1 << ((index_of_lack_of_hall & 31) & 31);
			checkIds[index_of_market / 32] |= 1 << ((index_of_market & 31) & 31);
			checkIds[index_of_hall / 32] |= 1 << ((index_of_hall & 31) & 31);
		}
		for (int i = 0; i < info.Buildings.Length; i++) {
			GvGBuildingData b = info.Buildings[i];
			// Each destroyed building reveals its own cell and its in-grid neighbours above,
			// below, left and right; the row and column checks keep them from wrapping into the
			// adjacent row.
			if (b != null && b.LifePoint <= 0) {
				int index = GetIndex (b);
				checkIds [index / 32] |= 1 << ((index & 31) & 31);
				// 挖开四周建筑
				int row = GetRow (b);
				int col = GetColumn (b);
				// 上
				if(row > 0){
					int index2 = (row-1)*ColNum+col;
					checkIds[index2 / 32] |= 1 << ((index2 & 31) & 31);
				}
				// 下
				if(row < RowNum-1){
					int index2 = (row+1)*ColNum+col;
					checkIds[index2 / 32] |= 1 << ((index2 & 31) & 31);
				}
				// 左
				if(col > 0){
					int index2 = row*ColNum+col-1;
					checkIds[index2 / 32] |= 1 << ((index2 & 31) & 31);
				}
				// 右
				if(col < ColNum-1){
					int index2 = row*ColNum+col+1;
					checkIds[index2 / 32] |= 1 << ((index2 & 31) & 31);
				}
			}
		}
		return checkIds;
	}

	public void SetPlayerIntoSlot(int index)
	{
		if(Buildings == null){
			return;
		}
		// Only buildings whose VO index matches get the player mark; every other building is
		// cleared, so at most the matching slots stay marked.
		foreach(GvGBuilding b in Buildings){
			if(b.buildingVO != null && b.buildingVO.index == index){
				b.SetHasPlayer(true);
			}else{
				b.SetHasPlayer(false);
			}
		}
	}

	public void ShowIndicator(bool enabled)
	{
		if(Buildings != null){
			foreach(GvGBuilding b in Buildings){
				b.ShowIndicator(enabled);
			}
		}
	}

	public void SetBuildingPlayerNum(GvGBuildingDetail vo)
	{
		int index = GetIndex(vo);
		if(vo.attackSlot != null){
			// The attack and defence labels are each updated only when their slot data is present.
			Buildings[index].indicatorATK.text = GvGBuilding.GetAvailablePlayer(vo.attackSlot).ToString();
		}

		if(vo.defendSlot != null){
			Buildings[index].indicatorDefense.text = GvGBuilding.GetAvailablePlayer(vo.defendSlot).ToString();
		}
	}

	public void SetBuildingLifePoint(GvGBuildingData data, int lp, bool checkInFog = false)
	{
		int index = GetIndex(data);
		Buildings[index].SetLifePoint(lp);

		// The mediator passes false; with true, a building at zero life lifts fog from its four
		// neighbours, mirroring CheckHidden.
		if(checkInFog && lp <= 0){
			int col = GetColumn(data);
			int row = GetRow(data);

			if(row > 0){
				int index2 = (row-1)*ColNum+col;
				Buildings[index2].SetInFog(false);
			}

			if(row < RowNum-1){
				int index2 = (row+1)*ColNum+col;
				Buildings[index2].SetInFog(false);
			}

			if(col > 0){
				int index2 = row*ColNum+col-1;
				Buildings[index2].SetInFog(false);
			}

			if(col < ColNum-1){
				int index2 = row*ColNum+col+1;
				Buildings[index2].SetInFog(false);
			}
		}
	}

    public void RefreshContent(GvGBattleGroundBattleBuildingsInfo info, bool bIsPlayerSide, Vector2 buildingScale)
    {
		int[] checkIds = null;
		if(!bIsPlayerSide){
			checkIds = CheckHidden(info);
		}

        foreach (var v in info.Buildings)
        {
            var index = GetIndex(v);
			Boolean inFog = false;
			// checkIds is null on the player side, and the bIsPlayerSide test short-circuits
			// before it is read, so player buildings are never fogged.
			if(!bIsPlayerSide && (checkIds[index / 32] & 1 << ((index & 31) & 31)) == 0){
				inFog = true;
			}
            Buildings[index].SetContent(v, bIsPlayerSide, buildingScale, true, true, inFog);
        }        
    }

	public void SetContent(Vector2 posOffset, Vector2 gridSize, GvGBattleGroundBattleBuildingsInfo info, bool bIsPlayerSide, Vector2 buildingScale)
	{
		RowNum = info.RowNum;
		ColNum = info.ColNum;
		if (Buildings == null)
		{
			// The array is reused once allocated, but every call still instantiates a new widget
			// for each building.
			Buildings = new GvGBuilding[RowNum*ColNum];
		}
		BuildingsAreaInLocal = new Bounds ();

		int[] checkIds = null;
		if(!bIsPlayerSide){
			checkIds = CheckHidden(info);
		}

		foreach (GvGBuildingData data in info.Buildings) {

			GvGBuilding building = UnityEngine.Object.Instantiate(BuildingPrefab) as GvGBuilding;
			building.gameObject.transform.parent = BuildingsRoot.transform;
			building.gameObject.transform.localScale = Vector3.one;
			building.gameObject.transform.localPosition = Vector3.zero;

			var index = GetIndex(data);
			Boolean inFog = false;
			if(!bIsPlayerSide && (checkIds[index / 32] & 1 << ((index & 31) & 31)) == 0){
				inFog = true;
			}
			building.SetContent(data, bIsPlayerSide, buildingScale, true, true, inFog);

			Buildings [index] = building;

            // Integer arithmetic centres the columns. With ColNum 5 and RowNum 3, index 7 gives
            // column 2 - 2 = 0 and y (1 - 1) * gridSize.y = 0, which is the centre cell. Column 4
            // sits at +2 grid widths, flipped to -2 on the enemy side.
            float col = index % ColNum - ColNum / 2;
            float x = col * gridSize.x;
            if (bIsPlayerSide)
            {
                // nothing
            }
            else
            {
                x = -x;
            }

			building.gameObject.transform.localPosition = new Vector3(
                x, 
                (RowNum / 2 - index / ColNum) * gridSize.y,
                0);

			// The bounds are measured from all widgets under BuildingsRoot after each placement,
			// and before the root is moved by posOffset.
			var absoluteBounds = NGUIMath.CalculateRelativeWidgetBounds (BuildingsRoot.transform);

			BuildingsAreaInLocal.Encapsulate (absoluteBounds.max);
			BuildingsAreaInLocal.Encapsulate (absoluteBounds.min);

			// Inside the class, the event name refers to its delegate, so this adds the handlers
			// subscribed at this moment; handlers subscribed after SetContent reach no building.
			building.clickHandler += BuildingClickHandler;
		}

		BuildingsRoot.transform.localPosition = new Vector3(
            posOffset.x, 
            posOffset.y,
            BuildingsRoot.transform.localPosition.z
            );
	}

	public Vector3 GetCenterInLocal()
	{
		return BuildingsAreaInLocal.center;
	}

	public Vector3 GetCenterInWorld()
	{
		return BuildingsRoot.transform.TransformPoint(BuildingsAreaInLocal.center);
	}

	private int GetIndex(GvGBuildingData data)
	{
		int row = GetRow (data);
		int col = GetColumn (data);

		return row * ColNum + col;
	}

	private int GetColumn(GvGBuildingData data)
	{
		// A negative position falls back to the index's digits: index 23 gives column 3 and row 23
		// / 10 - 1 = 1.
		return data.xPosition < 0 ? data.index % 10 : data.xPosition;
	}

	private int GetRow(GvGBuildingData data)
	{
		return data.yPosition < 0 ? data.index / 10 - 1 : data.yPosition;
	}

	public event EventHandler BuildingClickHandler;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public GameObject GetBuilding(int index)
    {
        // Indices outside the grid return null instead of throwing.
        if(0 <= index && index < Buildings.Length)
            return Buildings[index].gameObject;
        return null;
    }

    public bool IsDisplayInfoDirty {
        get
        {
			// True as soon as any allocated widget reports dirty display info; empty slots are
			// skipped here and in ClearDisplayInfoDirty.
			for(int i=0;i<Buildings.Length;i++)
            {
				if(Buildings[i]!=null&&Buildings[i].IsDisplayInfoDirty)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void ClearDisplayInfoDirty()
    {
		for(int i=0;i<Buildings.Length;i++)
        {
			if(Buildings[i]!=null){
				Buildings[i].ClearDisplayInfoDirty();
			}
        }
    }
}
