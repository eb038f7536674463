/*
 * Lists the contents of a RewardVO as CommonReward children under itemRoot. Passing null, directly
 * or through HideView, only deactivates the view. Otherwise the collider is disabled and old
 * children are removed. One entry is added per card, with count 1, and one per extra item. The
 * intro tween is then replayed, and the UITable repositioning and reanchoring are deferred through
 * FPSDisplay.SetTimeout. AnimInFinished enables the collider again, so clicks stay blocked until
 * it runs.
 */
using UnityEngine;

public class LoginRewardDetail_new : MonoBehaviour
{
  [SerializeField] private CommonReward rewardPrefab;
  [SerializeField] private GameObject itemRoot;
  [SerializeField] private UITweener animIn;
  [SerializeField] private Ext_UIAnchor[] resizeItems;


  private BoxCollider _collider;


  public void HideView()
  {
    this.SetContent(null);
  }


  public void SetContent(RewardVO rewardVO)
  {
    this.gameObject.SetActive(rewardVO != null);
    if (rewardVO == null)
      return;

    this.SetColliderEnable(false);
    this.ClearUp();
    if (rewardVO.card != null)
    { 
      for (int i = 0; i < rewardVO.card.Length; i++)
      {
        NGUITools.AddChild(this.itemRoot, this.rewardPrefab.gameObject).GetComponent<CommonReward>().SetContentCustomly((int)RewardRowData.ROW_TYPE.CARD, rewardVO.card[i].baseId, 1);
      }
    }
    if (rewardVO.extra != null)
    {
      RewardBaseVO item;
      for (int i = 0; i < rewardVO.extra.Length; i++)
      {
        item = rewardVO.extra[i];
        NGUITools.AddChild(this.itemRoot, this.rewardPrefab.gameObject).GetComponent<CommonReward>().SetContentCustomly(item.type, item.subtype, item.count);
      }
    }
    this.animIn.ResetToBegin();
    this.animIn.Play(true);
    FPSDisplay.SetTimeout(50, delegate()
    {
		this.itemRoot.GetComponent<UITable>().Reposition(); 
		Resize();
    });
  }


  private void ClearUp()
  {
    // The loop runs childCount times and always removes child 0. DestroyImmediate detaches it at
    // once, so the next child moves to index 0. For example, with 3 children, three passes empty
    // the root.
    for (int i = this.itemRoot.transform.childCount; i > 0; i--)
    {
      GameObject.DestroyImmediate(this.itemRoot.transform.GetChild(0).gameObject);
    }
  }


  private void AnimInFinished()
  {
    this.SetColliderEnable(true);
  }


  /// <summary>
  /// The BoxCollider is fetched on first use and then cached in _collider.
  /// </summary>
  private void SetColliderEnable(bool acitvity)
  {
    if (this._collider == null)
      this._collider = this.GetComponent<BoxCollider>();
    this._collider.enabled = acitvity;
  }

  private void Resize()
  {
	// A null or empty resizeItems array is skipped. Otherwise each anchor recomputes its placement
	// after the table has moved.
	if(resizeItems == null || resizeItems.Length < 1)
		return;
	
	foreach(Ext_UIAnchor item in resizeItems)
	{
		item.Reanchor();
	}
  }
}
