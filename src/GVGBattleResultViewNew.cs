/*
 * Result screen that lists up to two reward rows cloned from mItemPrefab under mItemsRoot and
 * passes its close to the handler in mActionHandler. SetContent wires the home button and removes
 * rows left from an earlier call. It then adds a battle reward row at y 0 and a building reward
 * row below it. While the object is enabled, an escape response naming "Close" is registered.
 * Close sends the "close" action to the handler.
 */
using PrivetorLab.Core;
using UnityEngine;

public class GVGBattleResultViewNew : MonoBehaviour {

    public const string CLOSE = "close";

    public GameObject mHomeBtn; //回家按钮

    public Transform mItemsRoot;

    public UILabel mItemDropLabelTitle;
    public UILabel mItemDropLabelDesc;

    public GVGBattleResultItemView mItemPrefab;

    public PrivetorLab.Core.IActionHandler mActionHandler;

    public void SetContent(NewGVGRewardVO reward) {
        UIEventListener.Get(mHomeBtn).onClick = OnClickHomeBtn;

        bool containsReward = reward.battleReward > 0;

        // Rows from a previous result are removed before new ones are added, so repeated calls do
        // not stack rows.
        Clear();
        if (containsReward) {
            GVGBattleResultItemView item = Instantiate(mItemPrefab, Vector3.zero, Quaternion.identity) as GVGBattleResultItemView;
            item.transform.parent = mItemsRoot;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(0f, 0f, 0f);
            item.SetContent(reward.battleReward, false);
        }

        if (reward.buildingReward > 0)
        {
            GVGBattleResultItemView item2 = Instantiate(mItemPrefab, Vector3.zero, Quaternion.identity) as GVGBattleResultItemView;
            item2.transform.parent = mItemsRoot;
            item2.transform.localScale = Vector3.one;

            // The building row moves down to -100 only when the battle row already holds y 0; with
            // battleReward 0 and buildingReward 5 it sits at y 0.
            float y = containsReward ? -100 : 0;
            item2.transform.localPosition = new Vector3(0f, y, 0f);
            item2.SetContent(reward.buildingReward, true);
        }

        // These labels are set on every call, whatever the reward values are.
        mItemDropLabelTitle.text = DataStr.getString("pve.result.rewarditem");
        mItemDropLabelDesc.text = DataStr.getString("pve.result.noreward");
    }

    private void Clear() {
        for (int i = mItemsRoot.childCount - 1; i >= 0; i--) {
            // The child named item_bg is kept as the fixed background; every other child is a row
            // from an earlier call.
            if (mItemsRoot.GetChild(i).name != "item_bg")
                Destroy(mItemsRoot.GetChild(i).gameObject);
        }
    }

    private void OnClickHomeBtn(GameObject sender) {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    void OnEnable() {
        EscapeResponseManager.RegisterResponse(gameObject, "Close", 1);
    }

    void OnDisable() {
        EscapeResponseManager.UnRegisterResponse(gameObject);
    }

    void Close() {
        if (mActionHandler != null) {
            mActionHandler.handleAction(CLOSE, null, this);
        }
    }
}
