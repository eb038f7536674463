/*
 * Shows a guild base building's upgrade options as a drop-down panel. SetContent stores the
 * upgrade VO and fills the labels and building preview through UpdateBuildInfo. It then rebuilds
 * one GvGUpgradeItem clone per upgrade entry beside the template. Donation notifications reach
 * updateOneSkill, which passes the donate data to every item. When the panel is popped, GvGProxy
 * is asked to enter the base again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class GvGBaseUpgrade : DropDownItem
{
    /// <summary>
    /// This is the template. Clones are placed under its parent and activated.
    /// </summary>
    public GvGUpgradeItem itemClone;
    public UIGrid grid;

    public GvGBuilding gvGBuildingPrefab;
    GvGBuilding gvgBuilding;
    public UIPanel buildingRoot;

    public UILabel levLabel;
    public UILabel lpLabel;
    public UILabel offensiveLabel;
    public UILabel deffensiveLabel;
    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel statusLabel;

    public UIImageButton btnClose;

    /// <summary>
    /// These are the items for the current content. They are destroyed and rebuilt on each
    /// SetContent.
    /// </summary>
    List<GvGUpgradeItem> m_lstItems = new List<GvGUpgradeItem>();

    GvGEnterBuildingUpgardeVO m_GvGBuildUpgradeInfo;

    public override string GetName()
    {
        return NotificationNames.module_gvgBaseUpgrade; 
    }
    
    // Use this for initialization
    void Start()
    {

    }

   
    /// <summary>
    /// The content is read as a GvGEnterBuildingUpgardeVO, and its buildInfo and upgrades are used
    /// directly.
    /// </summary>
    public override void SetContent(object content)
    {
        GvGEnterBuildingUpgardeVO buildUpgradeInfo = content as GvGEnterBuildingUpgardeVO;
        m_GvGBuildUpgradeInfo = buildUpgradeInfo;
        // buildInfo.index is replaced with the selected building's index before UpdateBuildInfo
        // and the items read it.
        if (SelectedBuildingData != null)
        {
            m_GvGBuildUpgradeInfo.buildInfo.index = SelectedBuildingData.index;
        }
        UpdateBuildInfo();
        
        // Old clones are removed first, so the item count matches the current upgrades array.
        ClearItems();
        for (int i = 0; i < buildUpgradeInfo.upgrades.Length; ++i)
        {
            GvGUpgradeItem item = Instantiate(itemClone) as GvGUpgradeItem;
            item.transform.parent = itemClone.transform.parent;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            item.gameObject.SetActive(true);
            item.SetContent(buildUpgradeInfo.upgrades[i], m_GvGBuildUpgradeInfo.buildInfo);
            m_lstItems.Add(item);
        }

        // The grid is laid out once, after every item has been added.
        grid.Reposition();
    }

  
    public override void onDropFinished()
    {
        base.onDropFinished();
        // The tutorial is notified only after the base drop handling has finished.
        ApplicationFacade.Instance.SendNotification(NotificationNames.fte_command_msg, FTENotifications.fte_command_gvgBaseUpgrade);
    }

    public override void onPopFinished()
    {
        base.onPopFinished();
        GvGProxy gvgProxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
        // Popping the panel makes GvGProxy enter the guild base again.
        gvgProxy.EnterGvGBase();

    }

    public void updateOneSkill(object content)
    {
        // The donate body is cast directly, and each item gets the same donate data.
        GvGEnterDonate donateInfo = (GvGEnterDonate)content;
        foreach (GvGUpgradeItem skill in m_lstItems)
        {
            skill.updateByDonate(donateInfo.donate);
        }
    }

    private void UpdateBuildInfo()
    {
        levLabel.text = DataStr.getString("gvg.buildingConstruct.text.level", m_GvGBuildUpgradeInfo.buildInfo.level);
        GDS_GvGBuildingType buildingType = GDSProxy.Instance.GetGvGBuildingType(m_GvGBuildUpgradeInfo.buildInfo.type);
        if (buildingType != null)
        {
            nameLabel.text = DataStr.getString(buildingType.name);
            descLabel.text = DataStr.getString(buildingType.desc);
        }

        string[] data = new string[2];

        data[0] = m_GvGBuildUpgradeInfo.buildInfo.attackSlotNum.ToString();           
        data[1] = m_GvGBuildUpgradeInfo.buildInfo.attackSlotMax.ToString();
        // A maximum of -1 shows the count alone. For example, 3 with a maximum of 5 shows "3/5",
        // and 3 with -1 shows "3".
        if (m_GvGBuildUpgradeInfo.buildInfo.attackSlotMax == -1 )
        {
            offensiveLabel.text = data[0].ToString();
        }
        else
        {
            offensiveLabel.text = data[0] + "/" + data[1];
        }
        
        string[] data1 = new string[2];

        data1[0] = m_GvGBuildUpgradeInfo.buildInfo.defendSlotNum.ToString();
        data1[1] = m_GvGBuildUpgradeInfo.buildInfo.defendSlotMax.ToString();
        if (m_GvGBuildUpgradeInfo.buildInfo.defendSlotMax == -1)
        {
            deffensiveLabel.text = data1[0];
        }
        else
        {
            deffensiveLabel.text = data1[0] + "/" + data1[1];
        }
      

        // The LP label shows the formatted maxLp. The status comes from the current lp: above 0 is
        // normal, and 0 or less is damaged.
        lpLabel.text = GvGProxy.wrapThousandsNum(m_GvGBuildUpgradeInfo.buildInfo.maxLp);
        if (m_GvGBuildUpgradeInfo.buildInfo.lp > 0)
        {
            statusLabel.text = DataStr.getString("gvg.buildingConstruct.text.newStatusNormal");
        }
        else
        {
            statusLabel.text = DataStr.getString("gvg.buildingConstruct.text.newStatusDamaged");
        }

        // The preview building is created once, so its click handler is subscribed only once
        // however often content is set.
        if (gvgBuilding == null)
        {
            gvgBuilding = Instantiate(gvGBuildingPrefab) as GvGBuilding;
            gvgBuilding.gameObject.SetActive(true);
            gvgBuilding.transform.parent = buildingRoot.transform;
            gvgBuilding.transform.localPosition = Vector3.zero;
            gvgBuilding.transform.localScale = Vector3.one;
            gvgBuilding.clickHandler += this.showBuildingTip;
        }
        gvgBuilding.SetContentInNoGround(m_GvGBuildUpgradeInfo.buildInfo);

    }

    private void ClearItems()
    {
        foreach (GvGUpgradeItem item in m_lstItems)
        {
            // DestroyImmediate removes the items at once rather than at the end of the frame, so
            // the grid repositioned later in SetContent does not still count them.
            DestroyImmediate(item.gameObject);
        }
        m_lstItems.Clear();
    }

    protected void showBuildingTip(object sender, System.EventArgs e){
        GDS_GvGBuildingType buildingType = GDSProxy.Instance.GetGvGBuildingType(m_GvGBuildUpgradeInfo.buildInfo.type);
        if (buildingType == null)
        {
            return;
        }
        // The tooltip is anchored to the clicked building's transform, offset by 128 on x.
        MainContainer.ShowTooltip(DataStr.getString(buildingType.desc), (sender as MonoBehaviour).transform, new Vector3(128, 0, 0));
	}

    /// <summary>
    /// The mediator uses this for the tutorial donate hint. It returns null while no items exist.
    /// </summary>
    public GameObject getFteDonateBtn()
    {
        if (m_lstItems.Count > 0)
        {
            return m_lstItems[0].btn.gameObject;
        }
        return null;
    }

    public override void ClearContent()
    {
        base.ClearContent();
        // The GVG_BUILDING_SKILL asset pool is released after the base class clears the content.
        AssetPool.Instance.Release(AssetPoolId.GVG_BUILDING_SKILL);
    }
}
