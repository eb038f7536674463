/*
 * Builds a table of cells from a flat array of strings laid out row by row. CreateFrom destroys
 * the old cells and creates one DataGrid per entry, taking each width from ColumnsWidths by column
 * index. After each complete row it stretches the cells to the tallest one in that row. It then
 * lets UITable lay them out with the given column count and resets the draggable panel.
 */
using UnityEngine;

public class DataForm : MonoBehaviour {
	[SerializeField]
	DataGrid gridPrefab;

	[SerializeField]
	UITable uiTable;

	[SerializeField]
	GameObject container;

	[SerializeField]
	UIDraggablePanel daraPanel;

	[SerializeField]
	int[] ColumnsWidths;

	private DataGrid[] grids;

	public int MaxWidth = 200;

	private void Awake(){
		if(daraPanel == null){
			daraPanel = container.GetComponent<UIDraggablePanel>();
		}
	}

	public void CreateFrom(string[] data, int columns){
		ClearGrid();
		grids = new DataGrid[data.Length];
		for (int i = 0; i < data.Length; i++) {
			var grid = NGUITools.AddChild(container, gridPrefab.gameObject).GetComponent<DataGrid>();
			grid.SetContent(data[i]);
			// ColumnsWidths needs at least `columns` entries. i % columns picks the column, so
			// with 3 columns entry 4 uses width index 1.
			var width = ColumnsWidths[i % columns];
			grid.SpriteWidth = width;
			grids[i] = grid;

			// Only complete rows have their heights evened out. When data.Length is not a multiple
			// of columns, the cells of the last partial row keep their own heights.
			if((i + 1) % columns == 0){
				ResizeGrid(i + 1 - columns, i);
			}
		}
		uiTable.columns = columns;
		uiTable.Reposition();
		daraPanel.resetPosition = true;
	}

	private void ResizeGrid(int startIndex, int endIndex){
		int maxHeight = 0;
		for(int i = startIndex; i <= endIndex; i++){
			maxHeight = maxHeight < grids[i].SpriteHeight ? grids[i].SpriteHeight : maxHeight;
		}
		for(int i = startIndex; i <= endIndex; i++){
			if(grids[i].SpriteHeight < maxHeight){
				grids[i].SpriteHeight = maxHeight;
			}
		}
	}

	/// <summary>
	/// DestroyImmediate is needed because the loop waits for childCount to drop; with a deferred
	/// Destroy the count would not change inside the loop.
	/// </summary>
	private void ClearGrid(){
		var trans = container.transform;
		while (trans.childCount > 0) {
			DestroyImmediate(trans.GetChild(0).gameObject);
		}
	}
}
