/*
 * Builds the secret-area map under origin from a SecretAreaMapVO. It creates a clickable cell for
 * every position from 0 to max_pos, icons for grid objects beyond the arrived position, and an
 * exit icon at max_pos. Positions come from cellLayout, a pattern of grid coordinates that
 * repeats, shifted right by its own width each time, and cellLength scales them to local units.
 * Build can be called repeatedly: cells and objects are reused, created or destroyed to match the
 * new data. GetCell and GetObject look them up by map index.
 */
using System.Collections.Generic;
using PrivetorLab.Core;
using UnityEngine;

public class SecretAreaMapBuilder : MonoBehaviour
{
    public IActionHandler actionHandler;

    [Header("Configs")]
    public Vector2[] cellLayout;
    [Header("Nodes")]
    public UITexture background;
    public Transform origin;
    [Header("Prefabs")]
    public SecretAreaMapCell prefabCell;
    public SecretAreaMapObject prefabObject;
    // 结算图标
    private SecretAreaMapObject mapExport;

    public float cellLength = 100f;
    /// <summary>
    /// mapColumn is the minimum background width in cells, even for short maps.
    /// </summary>
    public int mapColumn = 8;
    public int mapRow = 5;

    private List<SecretAreaMapCell> mapCells = new List<SecretAreaMapCell>();
    private List<SecretAreaMapObject> mapObjects = new List<SecretAreaMapObject>();

    public void Build(SecretAreaMapVO vo)
    {
        int realMapColumn = ParseMapColumn(vo.max_pos);

        
        // The UV rect spans one texture unit per cell in each direction, and the scale gives the
        // same cell count times cellLength.
        background.uvRect = new Rect(0f, 0f, realMapColumn, mapRow);
        background.transform.localScale = new Vector3(realMapColumn*cellLength, mapRow*cellLength, 1f);

        // Creates only the missing cells from the current count up to max_pos. Existing cells keep
        // their positions.
        for (int i = mapCells.Count; i <= vo.max_pos; i++)
        {
            SecretAreaMapCell copyCell = Instantiate(prefabCell) as SecretAreaMapCell;
            copyCell.transform.parent = origin;
            copyCell.transform.localPosition = ParseCellPosition(i);
            copyCell.transform.localRotation = Quaternion.identity;
            copyCell.transform.localScale = Vector3.one;
            copyCell.mapIndex = i;
            copyCell.actionHandler = actionHandler;

            mapCells.Add(copyCell);
        }

        // Removes surplus cells from the end, so the list always holds exactly max_pos + 1 cells.
        while (mapCells.Count > vo.max_pos + 1)
        {
            Destroy(mapCells[mapCells.Count-1].gameObject);
            mapCells.RemoveAt(mapCells.Count-1);
        }

        List<SecretAreaMapObjectVO> showObjects = new List<SecretAreaMapObjectVO>();
        for (int i = 0; i < vo.grids.Length; i++)
        {
            // Only objects strictly beyond arrived_pos are kept; the one at arrived_pos itself is
            // dropped.
            if (vo.grids[i].pos > vo.arrived_pos)
            {
                showObjects.Add(vo.grids[i]);
            }
        }

        for (int i = 0; i < showObjects.Count; i++)
        {
            SecretAreaMapObject copyObject = null;

            if (i < mapObjects.Count)
            {
                copyObject = mapObjects[i];
            }
            else
            {
                copyObject = Instantiate(prefabObject) as SecretAreaMapObject;
                copyObject.transform.parent = origin;
                copyObject.transform.localRotation = Quaternion.identity;
                copyObject.transform.localScale = Vector3.one;

                mapObjects.Add(copyObject);
            }

            // Types 1 to 3 set an icon. Any other type reuses the object without calling a setter,
            // so it keeps whatever icon it already had.
            if (showObjects[i].type == 1)
            {
                copyObject.SetGuardIcon(showObjects[i]);
            }
            else if (showObjects[i].type == 2)
            {
                copyObject.SetGiantGuardIcon(showObjects[i]);
            }
            else if (showObjects[i].type == 3)
            {
                copyObject.SetTreasureIcon(showObjects[i]);
            }

            copyObject.transform.localPosition = ParseCellPosition(showObjects[i].pos);
            copyObject.mapIndex = showObjects[i].pos;
        }

        // Removes objects from the end until the count matches the visible objects.
        while (mapObjects.Count > showObjects.Count)
        {
            Destroy(mapObjects[mapObjects.Count-1].gameObject);
            mapObjects.RemoveAt(mapObjects.Count-1);
        }

        // The exit object is created on the first Build and then only moved.
        if (mapExport == null)
        {
            mapExport = Instantiate(prefabObject) as SecretAreaMapObject;
            mapExport.transform.parent = origin;
            mapExport.transform.localRotation = Quaternion.identity;
            mapExport.transform.localScale = Vector3.one;
        }

        mapExport.SetExportIcon();
        mapExport.transform.localPosition = ParseCellPosition(vo.max_pos);
        mapExport.mapIndex = vo.max_pos;
    }

    public SecretAreaMapCell GetCell(int mapIndex)
    {
        // Indices past the end return null. A negative index would throw.
        return mapIndex < mapCells.Count ? mapCells[mapIndex] : null;
    }

    public SecretAreaMapObject GetObject(int mapIndex)
    {
        // Linear search that returns the first object at that index, then falls back to the exit
        // icon. Build must have run first, or mapExport is null.
        for (int i = 0; i < mapObjects.Count; i++)
        {
            if (mapObjects[i].mapIndex == mapIndex)
            {
                return mapObjects[i];
            }
        }

        return (mapExport.mapIndex == mapIndex) ? mapExport : null;
    }

    private Vector3 ParseCellPosition(int index)
    {
        // Example with cellLayout {(0,0),(1,0),(1,1)}: the pattern is 2 columns wide. Index 4 is
        // in repeat 1 and uses entry 1, giving (1+2, 0) = (3,0). Adding half a cell gives
        // (3.5,0.5), and with cellLength 100 that is (350,50).
        int m = index / cellLayout.Length;
        float offsetX = (cellLayout[cellLayout.Length - 1].x - cellLayout[0].x + 1) * m;
        Vector2 pos = cellLayout[index % cellLayout.Length] + new Vector2(offsetX, 0);

        return (pos + Vector2.one * 0.5f) * cellLength;
    }

    private int ParseMapColumn(int index)
    {
        int m = index / cellLayout.Length;
        // The pattern width is last.x - first.x + 1, so cellLayout must start at its leftmost
        // column and end at its rightmost.
        int offsetX = (int)(cellLayout[cellLayout.Length - 1].x - cellLayout[0].x + 1) * m;

        // The column of that position plus one, at least mapColumn. With the layout above, index
        // 13 gives 1+1+8 = 10, which is larger than 8.
        return Mathf.Max((int)cellLayout[index % cellLayout.Length].x + 1 + offsetX, mapColumn);
    }
}
