/*
 * A paged view of combo items in a UIDraggablePages, four per page. Awake registers the callbacks.
 * Creating a page builds four ComboItemView children in a row and adds them to one shared list.
 * Showing a page fills that page's views from combos, using null for slots past the end, and
 * updates the prev/next buttons. SetContent stores the list, sets the page count to at least 1 and
 * jumps to page 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MuliteComboTable : MonoBehaviour {
	[SerializeField]
	UIDraggablePages dragpage;

	[SerializeField]
	ComboItemView comboItemPrefab;

	[SerializeField]
	GameObject go_nextBtn;

	[SerializeField]
	GameObject go_prevBtn;

	[SerializeField]
	GameObject go_combosContainer;

	IList<ComboItemVO> combos;

	List<ComboItemView> comboItemViews;
	
	readonly int PerItemCount = 4;

	void Awake () {
		Init();
	}

	public void SetContent(IList<ComboItemVO> combos){
		this.combos = combos;
		// For example, 9 combos make 3 pages, and an empty list makes 0, which is raised to 1
		// below.
		var curPageNum = Mathf.CeilToInt(combos.Count / (float)PerItemCount);
		dragpage.SetMaxPageNum(Mathf.Max(1, curPageNum));
		dragpage.SetCurrentPage(0);
	}

	void Init() {
		dragpage.InitPage(1, new Vector2(300, 100), 3, CreateComboContainer, SetCombosContent, SetCureentPageCombos, 8, true);
	}

	private bool CreateComboContainer(int pageIndex, ref GameObject go) {
		go = NGUITools.AddChild(go_combosContainer);
		go.name = pageIndex.ToString();

		if (comboItemViews == null) {
			comboItemViews = new List<ComboItemView>();
		}
		ComboItemView tempItem = null;
		Vector2 contentSize = Vector2.zero;
		Vector2 centerOffset = new Vector2(5, 0);//角色头像中心间距

		var indexOffset = PerItemCount;
		for (int i = 0; i < PerItemCount; i++){
			tempItem = NGUITools.AddChild(go, comboItemPrefab.gameObject).GetComponent<ComboItemView>();
			if (i == 0) {
				contentSize = NGUIMath.CalculateRelativeWidgetBounds(tempItem.transform).size;
			}
			// Each slot is spaced by the item width plus 5 and shifted 120 to the left; an item 60
			// wide lands at -120, -55, 10 and 75.
			tempItem.transform.localPosition = new Vector2(((contentSize.x + centerOffset.x) * (i % indexOffset)) - 120, 0);
			tempItem.gameObject.AddComponent <UIDraggablePagesClicker>().DraggablePagesContainer = dragpage;
			// The list grows by four views per created page, in creation order.
			// SetCureentPageCombos indexes it as pageIndex*4 + slot, which matches only when pages
			// are created in index order.
			comboItemViews.Add(tempItem);
		}
		return true;
	}

	private void SetCombosContent(int pageIndex, ref GameObject go, bool isCurrentPage) {
		
	}

	private void SetCureentPageCombos(int pageIndex, GameObject pageView) {
		ComboItemVO vo = null;
		var start_index = pageIndex * PerItemCount;
		var end_index = start_index + PerItemCount;
		for (int i = start_index; i < end_index; i++) {
			// Slots past the end of combos get null.
			vo = i < combos.Count ? combos[i] : null;
			comboItemViews[i].SetContent(vo, true);
		}
		UpdateButtonEnable();
	}
	
	private void OnNextClick() {
		AddPageCount(1); 
	}
	
	private void OnPrevClick() {
		AddPageCount(-1); 
	}
	
	private void AddPageCount(int addCount) {
		int newPageIndex = dragpage.CurrentPage + addCount;
		// Clamped between 0 and MaxPageNum() before being passed to the page container.
		newPageIndex = Mathf.Clamp(newPageIndex, 0, dragpage.MaxPageNum());
		dragpage.SetCurrentPage(newPageIndex);
	}

	void UpdateButtonEnable() {
		int maxPage = dragpage.MaxPageNum() - 1;
		int curPage = dragpage.CurrentPage;
		// Next is hidden on the last page and prev on the first, so a single page hides both.
		bool nextBtnState = curPage != maxPage;
		bool prevBtnState = curPage != 0;
		go_nextBtn.SetActive(nextBtnState);
		go_prevBtn.SetActive(prevBtnState);
	}
}
