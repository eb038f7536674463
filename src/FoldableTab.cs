/*
 * A tab in a switchable tab list that shows a localized label, a fold icon and a corner tag taken
 * from a FoldableTabConfig. The fold icon shows only when the config has children. The tag is
 * hidden for state 0 and uses the "new" sprite for 1 and the "hot" sprite for 2. When selected, a
 * tab with children toggles between Unfold and Fold, while a tab without children asks
 * GeneralLeaderboardProxy for the leaderboard of its Type.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoldableTab : SwitchTabItem {
	public UILabel Label;
	public UIEventListener PressListener;
	public UISprite FoldIcon;
	public UISprite Highlight;
	public List<FoldableTab> Children;

	public UISprite Tag;

	public void SetSize(float wid, float hei) {
	}
	public int MyType {
		get {
			return Type;
		}
	}
	private int Type = 0;
	private bool IsFolded = true;
	public void SetConfig(FoldableTabConfig config) {
		Type = config.Type;
		Label.text = DataStr.getString(config.Key);
		bool hasChild = config.Children != null && config.Children.Count > 0;
		FoldIcon.gameObject.SetActive(hasChild);
		if (config.State == 0) {
			Tag.gameObject.SetActive(false);
		} else {
			Tag.gameObject.SetActive(true);
			// A state other than 0, 1 or 2 shows the tag with whatever sprite it already had.
			if (config.State == 1) {
				Tag.spriteName = "corner_tag_new";
			} else if (config.State == 2) {
				Tag.spriteName = "corner_tag_hot";
			}
		}

		if (hasChild) {
			if (Children == null) {
				Children = new List<FoldableTab>(); 
			}
			Children.Clear();
			for (int i = 0; i < config.Children.Count; i++) {
			}
		} else {
			// Without children the list is set to null, so OnSelected treats the tab as a leaf.
			if (Children != null) {
				Children.Clear();
				Children = null;
			}
		}
	}
	
	public void Unfold() {
	}
	public void Fold() {
	}

	void highlight(bool bHighlight) {
		Highlight.gameObject.SetActive(bHighlight);
	}

	/// <summary>
	/// The highlight follows both selection and deselection, but fold toggling and the leaderboard
	/// request happen only on selection.
	/// </summary>
	public override void OnSelected(bool bSelected) {
		base.OnSelected(bSelected);
		highlight(bSelected);
		if (bSelected) {
			if (Children != null && Children.Count > 0) {
				if (IsFolded) {
					Unfold();
				} else {
					Fold();
				}
			} else {
				GeneralLeaderboardProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GeneralLeaderboardProxy") as GeneralLeaderboardProxy;
				proxy.GetLeaderboard(Type);
			}
		}
	}
}
