/*
 * Shows page indicator dots built from this object's children. SetThumbEnable activates the first
 * n dots and moves the strip up 13 units per dot, capped at 6, from its start position. SetThumb
 * highlights a single dot.
 */
using UnityEngine;

public class PageThubmCon : MonoBehaviour {
	private Transform mTrans;

	private UISprite[] arr_thumbs;
	private GameObject[] arr_GO_thumbs;
	private Vector3 starPos = new Vector3(300f,-50f,0);
	private Vector3 offset = new Vector3(0,13f,0);

	private readonly string sprName_unchoose = "common_page";
	private readonly string sprName_choose = "common_page_curr";


    /// <summary>
    /// init
    /// </summary>
    void Awake(){
		this.Init ();
		this.ResetThumb ();
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	private void Init(){
		this.mTrans = this.transform;

		int count = this.mTrans.childCount;
		this.arr_GO_thumbs = new GameObject[count];
		this.arr_thumbs = new UISprite[count];
		for (int i = 0; i < count; i++) {
			var temp = this.mTrans.GetChild (i).gameObject;
			this.arr_GO_thumbs [i] = this.mTrans.GetChild (i).gameObject;
			this.arr_thumbs [i] = temp.GetComponentInChildren<UISprite>();
		}
	}

	/// <summary>
	/// Resets the thumb.
	/// </summary>
	/// <param name="index">Index.</param>
	private void ResetThumb(int index = 99) {
		// The default index of 99 matches no dot, so every dot shows as unselected.
		for (int i = 0, count = this.arr_thumbs.Length; i < count ; i++) {
			if (i == index) {
				this.arr_thumbs[i].spriteName = this.sprName_choose;
			} else {
				this.arr_thumbs[i].spriteName = this.sprName_unchoose;
			}
		}
	}


	/// <summary>
	/// Sets the thumb enable.
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetThumbEnable(int index = 0) {
		for (int i = 0, count = this.arr_thumbs.Length; i < count; i++) {
			this.arr_GO_thumbs[i].SetActive( i < index );
		}

		// Only the offset is capped here, so more than six active dots still shift the strip by
		// six steps.
		index = Mathf.Min (6,index);
		this.mTrans.localPosition = this.starPos +  index * this.offset;
	}

	public void SetThumb(int index = 0) {
		// Page indexes above 6 all highlight the seventh dot.
		index = Mathf.Min (6,index);
		this.ResetThumb (index);
	}
}
