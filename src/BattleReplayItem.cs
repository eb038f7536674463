/*
 * Shows one deck/replay entry. SetContent fills the labels, creates the leader card once under
 * go_learderRoot, and sets the result icon and edit button from the data. A click plays a tap
 * sound and broadcasts module_battle_replay_select with this item; an edit click does the same and
 * then focuses the name input.
 */
using UnityEngine;

public class BattleReplayItem : MonoBehaviour
{
    private Card card;
    public BattleReplayItemVO data;
    private string originName;

    public UILabel lb_name;
    public UILabel lb_rank;
    public UILabel lb_bp;
    public UILabel lb_atk;
    public UILabel lb_hp;
    public UISprite sp_array;
    public UISprite sp_result;
    /// <summary>
    /// 不为null，则说明更改了名字
    /// </summary>
    public string Rename
    {
        get
        {
            // Returns null when there is no data, when data.id is null, or when the label still
            // shows the name set by SetContent; otherwise returns the edited label text.
            return data == null ? null : (data.id == null || lb_name.text == originName ? null : lb_name.text);
        }
    }
    public UIInput nameInput;
    public Card cardPrefab;
    public GameObject go_learderRoot;
    public UIImageButton btn_edit;

    public void SetContent(BattleReplayItemVO vo)
    {
        data = vo;
        // 有名字输入框的Item
        if (lb_name != null)
        {
            // Without a saved name, the Common.Button.Playback string is formatted with index + 1,
            // so index 0 is shown as 1.
            originName = string.IsNullOrEmpty(vo.name) ? DataStr.getString("Common.Button.Playback", vo.index + 1) : vo.name;
            lb_name.text = originName;
            lb_name.color = new Color(1f, 0.81960785f, 0.5647059f, 1f);
        }
        lb_bp.text = vo.totalCost.ToString();
        lb_atk.text = vo.totalATK.ToString();
        lb_hp.text = vo.totalHP.ToString();
        lb_rank.text = DeckRankUtil.GetDeckRank(vo.deckRank);

        // The card is created on the first SetContent and reused afterwards.
        if (card == null)
        {
            card = Object.Instantiate(cardPrefab) as Card;
            card.transform.parent = go_learderRoot.transform;
            card.transform.localPosition = new Vector3(0f, 0f, -1f);
            card.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        card.setSmallCardId(vo.heroImg, false, vo.isFoil);
        // A null id hides the win/lose icon and disables editing.
        sp_result.gameObject.SetActive(vo.id != null);
        sp_result.spriteName = vo.isWin ? "arena_icon_victory" : "arena_icon_defeated";
        btn_edit.isEnabled = vo.id != null;
    }

    public void UpdateOTA()
    {
        // Needs an earlier SetContent, because both card and data are set there.
        card.setSmallCardId(data.heroImg, false, data.isFoil);
    }

    public void Select(bool isSelect)
    {
        sp_array.gameObject.SetActive(isSelect);
    }

    private void OnClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        ApplicationFacade.Instance.SendNotification("module_battle_replay_select", this);
    }

    private void OnEditClick()
    {
        // Calls OnClick first so that editing also selects the item, then moves input focus to the
        // name field.
        OnClick();
        UICamera.selectedObject = nameInput.gameObject;
    }
}
