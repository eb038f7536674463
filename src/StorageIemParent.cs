/*
 * Holds one row of storage slots found among its children. The merge view empties rows with
 * ResetItems and drops a card into a given slot with SetItems(vo, index).
 */
using UnityEngine;

public class StorageIemParent : MonoBehaviour {
	public bool isFull;
	private StorageItem_Card[] items;
	private Transform mTrans;

	public System.Action OnFullEvent;


	void Awake() {
		this.Attach ();
	}

	private void Attach() {
		this.items = GetComponentsInChildren<StorageItem_Card> ();
		this.mTrans = this.transform;
	}

	private void SetPosition(Vector3 pos) {
		this.mTrans.localPosition = pos;
	}

	public void ResetItems() {
		// Collects the slots here if Awake has not already done so.
		if (this.items == null) {
			this.items = GetComponentsInChildren<StorageItem_Card> ();
		}
		for (int i = 0, length = this.items.Length; i < length; i++) {
			this.items [i].SetContent (null);
		}
	}

	public void SetItems(StorageItemVO[] vo) {
		for (int i = 0, length = this.items.Length; i < length; i++) {
			this.items [i].SetContent (vo[i]);
		}
	}

	public void SetItems(StorageItemVO vo,int index) {
        if (this.items[index] != null) {
            this.items[index].DragIn(vo);
        }
	}

	public bool GetItem(StorageItemVO vo,int index) {
		return this.items [index].data == vo;
	}
}
