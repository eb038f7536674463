/*
 * List of migration characters built from a TrackVO. SetContent reuses pooled rows, instantiates
 * more when needed, hides the surplus, re-lays the table and selects the first pooled row.
 * selected then exposes that row's VO to the mediator.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerMigrationView:MonoBehaviour {
	public ServerMigrationItem itemPrefab;
	public UIDraggablePanel dragPanel;
	public UITable tableRoot;
	public Transform highlight;
	
	private ServerMigrationItem selectedItem;
	public ServerMigrationItemVO selected{
		get{
			if (selectedItem==null)
				return null;
			return selectedItem.data;
		}
	}
	
	private List<ServerMigrationItem> itemList = new List<ServerMigrationItem>();
	
	public void SetContent(TrackVO vo) {
	
		highlight.gameObject.SetActive(false);
		
		for (int i = 0; i < vo.selectPlayers.Length; i++) {
			ServerMigrationItem item = null;
			// Rows are pooled. With 5 existing rows and 3 characters, rows 0-2 are filled and rows
			// 3-4 hidden; with 7 characters, two new rows are added.
			if (i<itemList.Count){
				item = itemList[i];
			}else{
				item = Instantiate(itemPrefab) as ServerMigrationItem;
				item.transform.parent = tableRoot.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localRotation = Quaternion.identity;
				item.transform.localScale = Vector3.one;
				itemList.Add(item);
			}
			
			if (item!=null){
				item.SetContent(vo.selectPlayers[i],gameObject);
				item.gameObject.SetActive(true);
			}
		}
		for (int i = vo.selectPlayers.Length; i < itemList.Count; i++) {
			itemList[i].gameObject.SetActive(false);
		}
		tableRoot.Reposition();
		dragPanel.resetPosition = true;
		if (itemList.Count>0){
			OnClickItem(itemList[0].gameObject);
		}
	}
	
	/// <summary>
	/// Reparents the highlight under the chosen row with a z offset of -10. A sender without a
	/// ServerMigrationItem sets the selection to null and leaves the highlight as it was.
	/// </summary>
	private void OnClickItem(GameObject sender){
		selectedItem = sender.GetComponent<ServerMigrationItem>();
		if (selectedItem!=null){
			highlight.parent = selectedItem.transform;
			highlight.localPosition = new Vector3(0,0,-10);
			highlight.localRotation = Quaternion.identity;
			highlight.localScale = Vector3.one;
			highlight.gameObject.SetActive(true);
		}
	}
}
