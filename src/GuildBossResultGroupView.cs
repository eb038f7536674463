/*
 * Shows one reward group in a guild boss result: a localized group name and a nested CommonList of
 * its members that share this item's handler. When the nested UITable lays itself out, it asks the
 * objects above to reposition.
 */
using UnityEngine;

public class GuildBossResultGroupView : CommonListItem
{
    public UILabel groupName;
    public CommonList memberList;

    public UITable listTable;

    public void Awake()
    {
        // Hooks the table's reposition callback so layout changes in the nested list reach the
        // outer layout.
        this.listTable.onReposition = new UITable.OnReposition(OnReposition);
    }

    public override void SetContent(object data)
    {
        GuildBossResultGroup vo = data as GuildBossResultGroup;
        // groupId counts from zero while the text keys count from one; groupId 0 reads
        // guild.boss.rewardGroup_1.
        groupName.text = DataStr.getString("guild.boss.rewardGroup_" + (vo.groupId + 1));
        memberList.SetContent(vo.members, 1, this.handler);
    }

    public void OnReposition()
    {
        // SendMessageUpwards calls Reposition on this object and each ancestor that has one; a
        // missing receiver is allowed.
        gameObject.SendMessageUpwards("Reposition", SendMessageOptions.DontRequireReceiver);
    }

}
