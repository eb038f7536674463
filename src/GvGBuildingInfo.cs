/*
 * Shows one GvG building's details and its attacker and defender rosters in a drop-down panel, and
 * turns clicks in it into GvGProxy and PlayerInfoProxy requests. SetContent caches a
 * GvGBuildingDetail, fills the labels according to the building state (Normal or a combat state),
 * decides whether the local player may manage members, and then runs UpdateBuilding and
 * UpdateList. The listRoot, items and isAttack fields always describe the active tab; the two
 * toggle handlers and SetContent move them between the attack and defend lists. SetPlayerDead
 * edits the cached detail in place and redraws by passing it back through SetContent.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GvGBuildingInfo : DropDownItem
{
    private const int column = 4;
    /// <summary>
    /// Copied from detail.state in SetContent. It chooses between the Normal layout and the combat
    /// layouts, and onDropFinished also reads it.
    /// </summary>
    protected GvGBuildingDetailState buildingState;

    public UILabel title;
    public UILabel buildingName;
    public UILabel buildingLevelValue;
    public UILabel buildingLifepointDesc;
    public UILabel buildingLifepointValue;
    public UILabel buildingStatusDesc;
    public UILabel buildingStatusValue;
    public UILabel buildingAttackDesc;
    public UILabel buildingAttackValue;
    public UILabel buildingDefendDesc;
    public UILabel buildingDefendValue;
    public GvGBuilding gvGBuildingPrefab;
    /// <summary>
    /// Built from gvGBuildingPrefab on the first SetContent and reused after that. PlayDamage
    /// expects SetContent to have run first.
    /// </summary>
    private GvGBuilding gvgBuilding;
    public Transform BuildingRoot;
    public GameObject btnAttackBuilding;
    public UILabel lblAttackBuilding;

    /// <summary>
    /// Points at attackListRoot or defendListRoot, whichever tab is active. Awake sets it to the
    /// defend list so it is never null before the first SetContent.
    /// </summary>
    private Transform listRoot;

    public Transform attackListRoot;
    public Transform defendListRoot;

    public ToggleButton togAttack;
    public ToggleButton togDefend;

    public UILabel lblAttack;
    public UILabel lblDefend;
    public UILabel lblNoAttacker;
    public UILabel lblNoDefender;

    public UIButtonMessage btnEditMembers;
    public UILabel lblEdit;

    public UIImageButton btnClose;

    public GameObject itemPrefab;

    /// <summary>
    /// Grid cell and gap sizes in panel units. For slot 5 (column 1, row 1) UpdateList places it at
    /// (20 + 1 × 162, -20 - 1 × 212) = (182, -232).
    /// </summary>
    public float cellWidth = 142f;
    public float cellHeight = 192f;
    public float paddingWidth = 20f;
    public float paddingHeight = 20f;

    private List<GvGPlayerSlot> attackItems = new List<GvGPlayerSlot>();
    private List<GvGPlayerSlot> defendItems = new List<GvGPlayerSlot>();
    /// <summary>
    /// Aliases attackItems or defendItems. Each list is a pool of slot instances that refreshes
    /// reuse instead of destroying.
    /// </summary>
    private List<GvGPlayerSlot> items;
    private GvGBuildingDetail detail;

    /// <summary>
    /// True only in the Normal state when proxy.BaseVO.identity == 1. It controls the edit button,
    /// the list clip height and the removal rights passed to each slot.
    /// </summary>
    private bool canManage;
    /// <summary>
    /// Which tab is active. It starts false, so the defend list shows first. SetContent passes it
    /// back to UpdateList so a refresh keeps the current tab.
    /// </summary>
    private bool isAttack;

    public TimeRecoverLabel bloodBottleTip;
    public GameObject btnUseHealthPack;
    
    /// <summary>
    /// Set when the panel is opened from a battleground. While it is null, closing the panel
    /// returns to the guild base and clicks on enemy players do nothing.
    /// </summary>
    private GVGBattleGroundView battleGroundView;

    public GVGBattleGroundView BattleGround { set{ battleGroundView = value; } }

    public override string GetName()
    {
        return "module_gvgBuildingInfo";
    }

    void Awake()
    {
        togAttack.onStateChange = OnTabAttackSelect;
        togDefend.onStateChange = OnTabDefendSelect;

        UIEventListener.Get( btnEditMembers.gameObject ).onClick = OnClickEditMembers;
        UIEventListener.Get( btnClose.gameObject ).onClick = OnClickClose;
        UIEventListener.Get( btnAttackBuilding ).onClick = OnClickAttackBuilding;
		UIEventListener.Get( btnUseHealthPack ).onClick = OnClickUseHealthPack;

        listRoot = defendListRoot;
        items = defendItems;
    }

    /// <summary>
    /// Sets the player's life points to 0 in the cached detail, then redraws by feeding the same
    /// object back into SetContent. If no detail is cached, neither step does anything.
    /// </summary>
    public void SetPlayerDead(int uid)
    {
        UpdateSlotLifePoint(uid, 0);
        this.SetContent(detail);
    }

    /// <summary>
    /// Searches the attack slots first and the defend slots only if the uid was not found there,
    /// stopping at the first match. Each call with lp &lt;= 0 lowers that side's slot count by one.
    /// For example, a uid found in attackSlot with lp 0 takes attackSlotNum from 3 to 2, and a
    /// second call for the same uid lowers it again.
    /// </summary>
    private void UpdateSlotLifePoint(int uid, int lp)
    {
        if (detail == null)
        {
            return;
        }
        bool found = false;
        GvGPlayerInfoVO[] attackArray = detail.attackSlot;
        for (int i = 0; i < attackArray.Length; ++i)
        {
            if (attackArray[i] != null && attackArray[i].uid == uid)
            {
                attackArray[i].lifePoint = lp;
                if (lp <= 0)
                {
                    detail.attackSlotNum -= 1;
                }
                found = true;
                break;
            }
        }
        if (!found)
        {
            GvGPlayerInfoVO[] defendArray = detail.defendSlot;
            for (int i = 0; i < defendArray.Length; ++i)
            {
                if (defendArray[i] != null && defendArray[i].uid == uid)
                {
                    defendArray[i].lifePoint = lp;
                    if (lp <= 0)
                    {
                        detail.defendSlotNum -= 1;
                    }
                    found = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// When no battleground view was assigned, popping the panel sends the player back into the GvG
    /// base.
    /// </summary>
    public override void onPopFinished()
    {
        base.onPopFinished();

        if (battleGroundView == null)
        {
            GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
            proxy.EnterGvGBase();
        }
    }

    /// <summary>
    /// Content that is not a GvGBuildingDetail, or whose type has no GDS entry, is ignored and the
    /// previous display and cached detail stay as they were.
    /// </summary>
    public override void SetContent(System.Object content)
    {
        GvGBuildingDetail detail = content as GvGBuildingDetail;
        if (detail == null)
        {
            return;
        }
        GDS_GvGBuildingType type = GDSProxy.Instance.GetGvGBuildingType(detail.type);
        if (type == null)
        {
            return;
        }
        this.detail = detail;
        buildingState = detail.state;
        title.text = DataStr.getString("gvg.buildingInfo.title.info");
        if (gvgBuilding == null)
        {
            gvgBuilding = UnityEngine.Object.Instantiate(gvGBuildingPrefab) as GvGBuilding;
            gvgBuilding.gameObject.SetActive(true);
            gvgBuilding.transform.parent = BuildingRoot;
            gvgBuilding.transform.localPosition = Vector3.zero;
            gvgBuilding.transform.localScale = Vector3.one;
            gvgBuilding.clickHandler += OnClickBuilding;
        }
        // The material is cleared before the building view is refilled from SelectedBuildingData
        // rather than from detail.
        gvgBuilding.OTABodyImage.GetComponent<UITexture>().material = null;
        gvgBuilding.SetContentInNoGround(this.SelectedBuildingData);
        buildingName.text = DataStr.getString(type.name);
        buildingLevelValue.text = DataStr.getString("gvg.buildingInfo.text.level", detail.level);
        // The level text is filled, but its label stays hidden.
        buildingLevelValue.gameObject.SetActive(false);
        buildingLifepointDesc.text = DataStr.getString("gvg.scout.text.lifePoint");
        // Normal shows only the maximum life points. The combat states show "current/max", each
        // formatted by wrapThousandsNum.
        if (buildingState == GvGBuildingDetailState.Normal)
        {
            buildingLifepointValue.text = GvGProxy.wrapThousandsNum(detail.maxLp);
        }
        else
        {
            buildingLifepointValue.text = string.Format("{0}/{1}", GvGProxy.wrapThousandsNum(detail.lp), GvGProxy.wrapThousandsNum(detail.maxLp));
        }
        buildingStatusDesc.text = DataStr.getString("gvg.buildingInfo.text.newStatus");
        // The status reads Damaged when lp is exactly 0 or below.
        buildingStatusValue.text = detail.lp > 0 ?
            DataStr.getString("gvg.buildingInfo.text.newStatusNormal") :
            DataStr.getString("gvg.buildingInfo.text.newStatusDamaged");
        buildingAttackDesc.text = DataStr.getString("gvg.buildingInfo.text.offensive");
        buildingDefendDesc.text = DataStr.getString("gvg.buildingInfo.text.deffensive");
        lblNoAttacker.text = DataStr.getString("gvg.guildBase.text.noOffensivers");
        lblNoDefender.text = DataStr.getString("gvg.guildBase.text.noDefenders");
        // In the Normal state the counts show members against the cap. For example, 3 members with
        // a cap of 5 shows "3/5", and a cap of -1 (uncapped) shows just "3".
        if (buildingState == GvGBuildingDetailState.Normal)
        {
            buildingAttackValue.text = detail.attackSlotMax == -1 ?
                detail.attackSlot.Length.ToString() : detail.attackSlot.Length + "/" + detail.attackSlotMax;
            buildingDefendValue.text = detail.defendSlotMax == -1 ?
                detail.defendSlot.Length.ToString() : detail.defendSlot.Length + "/" + detail.defendSlotMax;
            lblAttack.text = detail.attackSlotMax == -1 ?
                detail.attackSlot.Length.ToString() : detail.attackSlot.Length + "/" + detail.attackSlotMax;
            lblDefend.text = detail.defendSlotMax == -1 ?
                detail.defendSlot.Length.ToString() : detail.defendSlot.Length + "/" + detail.defendSlotMax;
            lblNoAttacker.gameObject.SetActive(false);
            lblNoDefender.gameObject.SetActive(false);
        }
        else
        {
            // The combat states show only the players that GetAvailablePlayer counts, with no cap.
            int attackAliveCount = GvGBuilding.GetAvailablePlayer(detail.attackSlot);
            int defendAliveCount = GvGBuilding.GetAvailablePlayer(detail.defendSlot);
            buildingAttackValue.text = attackAliveCount.ToString();
            buildingDefendValue.text = defendAliveCount.ToString();
            lblAttack.text = attackAliveCount.ToString();
            lblDefend.text = defendAliveCount.ToString();
            // The empty-roster labels show only for the active tab. UpdateList runs afterwards and
            // sets them again by its own rule, so its result is what stays on screen.
            lblNoAttacker.gameObject.SetActive(attackAliveCount == 0 && isAttack);
            lblNoDefender.gameObject.SetActive(defendAliveCount == 0 && isAttack == false);
        }
        lblEdit.text = DataStr.getString("gvg.buildingInfo.btn.editMembers");
        if (buildingState == GvGBuildingDetailState.Normal)
        {
            GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
            canManage = proxy.BaseVO.identity == 1;
        }
        else
        {
            canManage = false;
        }
        // clipRange is (centerX, centerY, width, height). Both settings keep the top edge at y = 0
        // (-170 + 170 and -210 + 210). When the edit button is shown, the bottom edge moves up
        // from -420 to -340.
        if (canManage)
        {
            btnEditMembers.gameObject.SetActive(true);
            attackListRoot.GetComponent<UIPanel>().clipRange = new Vector4(320f, -170f, 640f, 340f);
            defendListRoot.GetComponent<UIPanel>().clipRange = new Vector4(320f, -170f, 640f, 340f);
        }
        else
        {
            btnEditMembers.gameObject.SetActive(false);
            attackListRoot.GetComponent<UIPanel>().clipRange = new Vector4(320f, -210f, 640f, 420f);
            defendListRoot.GetComponent<UIPanel>().clipRange = new Vector4(320f, -210f, 640f, 420f);
        }
        // Scrolls the active list back to the top before it is rebuilt.
        Vector3 pos = listRoot.localPosition;
        pos.y = 0;
        listRoot.localPosition = pos;
        UpdateBuilding(detail);
        UpdateList(isAttack);
    }

    /// <summary>
    /// In FTE server mode the attack tab is forced on. For buildings in the Normal state, a
    /// tutorial command is then sent, chosen by whether the player's identity is 1.
    /// </summary>
    public override void onDropFinished()
    {
        base.onDropFinished();
        if (DServerConnection.enableFTEServer)
        {
            togAttack.isChecked = true;
            togDefend.isChecked = false;
        }
        if (buildingState == GvGBuildingDetailState.Normal)
        {
            GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
            if (proxy.BaseVO.identity == 1)
            {
                ApplicationFacade.Instance.SendNotification("fte_command_msg",
                    "fte_command_gvgBaseInfo_leader");
            }
            else
            {
                ApplicationFacade.Instance.SendNotification("fte_command_msg",
                    "fte_command_gvgBaseInfo");
            }
        }
    }

    public void OnClickClose( GameObject go )
    {
        onCloseClick();
    }

    /// <summary>
    /// Requests the guild member list for this building: 0 for the attack tab, 1 for the defend
    /// tab.
    /// </summary>
    public void OnClickEditMembers( GameObject go )
    {
        GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
        proxy.GvGGetGuildMemebers( detail.index, isAttack ? 0 : 1 );
    }

    /// <summary>
    /// Returns the icon of pooled slot index on the active tab, or null when index is outside the
    /// pool. Pooled slots that are currently hidden still count.
    /// </summary>
    public GameObject GetFTETarget(int index)
    {
        return 0 <= index && index < items.Count ? items[index].texIcon.gameObject : null;
    }

    /// <summary>
    /// Returns false when no detail is cached or playerId does not parse as an int. Otherwise it
    /// reports whether the local player's uid appears in the chosen side's slots.
    /// </summary>
    bool CheckExist(bool isAttack)
    {
        int myId = 0;
        if (detail != null && Int32.TryParse(ApplicationVO.playerId, out myId))
        {
            return Array.Exists(isAttack ? detail.attackSlot : detail.defendSlot, slot => slot.uid == myId);
        }
        return default(bool);
    }

    /// <summary>
    /// Does nothing if the player is already on the active side. The request uses index -1 when no
    /// detail is cached, and playerId 0 when the id does not parse, because TryParse writes 0 on
    /// failure.
    /// </summary>
    public void OnClickAddMyself()
    {
        if (CheckExist(isAttack))
        {
            return;
        }
        GvGAdjustBuildingMembersVO vo = new GvGAdjustBuildingMembersVO();
        vo.index = detail == null ? -1 : detail.index;
        Int32.TryParse(ApplicationVO.playerId, out vo.playerId);
        vo.isAttack = isAttack;
        vo.isAdd = true;
        GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
        proxy.AdjustBuildingPlayers(vo.index, vo.playerId, vo.isAttack, vo.isAdd);
    }

    /// <summary>
    /// A deselect is ignored, so switching tabs rebuilds the list only once, for the tab being
    /// selected.
    /// </summary>
    public void OnTabAttackSelect( bool select )
    {
        if (select)
        {
            UpdateList( true );
        }
    }

    public void OnTabDefendSelect( bool select )
    {
        if (select)
        {
            UpdateList( false );
        }
    }

    private void OnClickRemovePlayer( int playerId, bool isAttack )
    {
        GvGAdjustBuildingMembersVO vo = new GvGAdjustBuildingMembersVO();
        vo.index = detail.index;
        vo.playerId = playerId;
        vo.isAttack = isAttack;
        vo.isAdd = false;
        GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
        proxy.AdjustBuildingPlayers(vo.index, vo.playerId, vo.isAttack, vo.isAdd);
    }

    /// <summary>
    /// Works only when opened from a battleground. The battleground is captured first, and the
    /// versus request is sent from the capture callback.
    /// </summary>
    private void OnClickEnemyPlayer(int playerId, bool isAttack)
    {
        if (battleGroundView != null)
        {
            battleGroundView.CaptureBattleGround(() =>
                {
                    GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
                    proxy.GvGEnterVersusPlayer(playerId.ToString());
                }
            );
        }
    }

    /// <summary>
    /// Requests the clicked player's info. If the proxy cannot be found, nothing happens.
    /// </summary>
    private void OnClickFriendPlayer(int playerId, bool isAttack)
    {
        if (playerId.ToString() != null)
        {
            PlayerInfoProxy infoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            if (infoProxy != null)
            {
                infoProxy.GetOtherPlayerInfo(playerId.ToString());
            }
        }
    }

    /// <summary>
    /// Shows the building type's description 128 units to the right of the clicked object. The
    /// sender has to be a MonoBehaviour for its transform to be read.
    /// </summary>
    private void OnClickBuilding(object sender, EventArgs e)
    {
        if (detail == null)
        {
            return;
        }
        GDS_GvGBuildingType type = GDSProxy.Instance.GetGvGBuildingType(detail.type);
        if (type == null)
        {
            return;
        }
        MainContainer.ShowTooltip(
            DataStr.getString(type.desc),
            (sender as MonoBehaviour).transform,
            new Vector3(128f, 0f, 0f)
        );
    }

    private void OnClickAttackBuilding( GameObject go )
    {
        if (detail == null)
        {
            return;
        }
        GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
        proxy.GvGAttackBuilding(detail.index);
        SoundHelper.PlaySFX("SFX/GvG/Attack/Building");
    }

    /// <summary>
    /// The health pack limit shown in the confirmation text falls back to 200 when no battleground
    /// data is loaded. The pack is used only if the player confirms.
    /// </summary>
    private void OnClickUseHealthPack( GameObject go )
    {
        if ( detail == null ) {
            return;
        }

        int healthpackLimit = 200;
        GvGProxy gvgProxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
        GvGBattleGroundVO gvGBattleGroundVO = gvgProxy.BattleGroundVO;
        if (gvGBattleGroundVO != null)
        {
            healthpackLimit = gvGBattleGroundVO.heathPackLimit;
        }

        ConfirmationVO vo = new ConfirmationVO(
            DataStr.getString("gvg.usePotion.text.info",healthpackLimit),
            string.Empty,
            3,
            (yes) => {
                if (yes)
                {
                    gvgProxy.UseHealthPack();
                }
            },
            false
        );
        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }

    /// <summary>
    /// In CombatEnemy the attack button shows only when no defender has lifePoint &gt; 0 and the
    /// building's lp is above 0. For example, defenders [0, 0] with lp 500 show the button, and one
    /// defender at 1 hides it. An empty defender array passes the check. Every other state hides
    /// the button.
    /// </summary>
    void UpdateBuilding(GvGBuildingDetail vo)
    {
        GvGHealthPack healthPack = vo.healthPack;
        updateHospital(healthPack);
        if (buildingState == GvGBuildingDetailState.CombatEnemy)
        {
            bool attackEnable = true;
            for (int i = 0; i < vo.defendSlot.Length; i++)
            {
                if (vo.defendSlot[i].lifePoint > 0)
                {
                    attackEnable = false;
                    break;
                }
            }

            if (attackEnable && vo.lp <= 0)
            {
                attackEnable = false;
            }          
            btnAttackBuilding.SetActive(attackEnable);
            lblAttackBuilding.text = DataStr.getString("gvg.scout.btn.attack");
        }
        else
        {
            btnAttackBuilding.SetActive(false);
        }
    }

    /// <summary>
    /// A negative timeBucket is clamped to 0 on the shared healthPack object itself before it is
    /// passed to Init. A null pack hides both the timer and the use button.
    /// </summary>
    public void updateHospital(GvGHealthPack healthPack)
    {
        if (healthPack != null)
        {
            bloodBottleTip.gameObject.SetActive(true);
            if (healthPack.timeBucket < 0)
            {
                healthPack.timeBucket = 0;
            }
            bloodBottleTip.Init(healthPack.healthPackNum, healthPack.healthPackMaxNum, healthPack.healthPackTimeInterval ,healthPack.timeBucket);
            btnUseHealthPack.SetActive(true);
        }
        else
        {
            bloodBottleTip.gameObject.SetActive(false);
            btnUseHealthPack.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the panel when the building's damage playback calls back. It depends on SetContent
    /// having already created gvgBuilding.
    /// </summary>
    public void PlayDamage( GVGBattleInfoVO info ) 
    {
        gvgBuilding.PlayDamage( info ,()=>
                {
                    this.onCloseClick();
                }
            );
    }

    /// <summary>
    /// Makes the requested side active, lays out enough pooled cells for it, sizes the scroll
    /// bounds, and then fills each cell with a slot, an add-myself button or nothing.
    /// </summary>
    void UpdateList(bool isAttack)
    {
        if (detail == null)
        {
            return;
        }
        this.isAttack = isAttack;
        listRoot = this.isAttack ? attackListRoot : defendListRoot;
        items = this.isAttack ? attackItems : defendItems;
        attackListRoot.gameObject.SetActive(this.isAttack);
        defendListRoot.gameObject.SetActive(!this.isAttack);

        int attackCount = detail.attackSlot == null ? 0 : detail.attackSlot.Length;
        int defendCount = detail.defendSlot == null ? 0 : detail.defendSlot.Length;
        // Here the empty labels check the raw slot count, not the alive count, and they still stay
        // hidden in the Normal state.
        lblNoAttacker.gameObject.SetActive( buildingState != GvGBuildingDetailState.Normal && attackCount == 0 && this.isAttack );
        lblNoDefender.gameObject.SetActive( buildingState != GvGBuildingDetailState.Normal && defendCount == 0 && this.isAttack == false );

        GvGPlayerInfoVO[] slots = this.isAttack ? detail.attackSlot : detail.defendSlot;
        int count = this.isAttack ? detail.attackSlotMax : detail.defendSlotMax;
        // An uncapped side (-1) gets one cell more than its members. For example, 3 attackers
        // produce 4 cells, the last of which can carry the add-myself button.
        if (count == -1)
        {
            count = this.isAttack ?
                detail.attackSlot.Length + 1 : detail.defendSlot.Length + 1;
        }

        int i = 0;
        for ( ; i < count; i++)
        {
            // The grid has four columns. Cell 9 lands in column 1 of row 2.
            int x = i % 4;
            int y = i / 4;
            Transform item = null;
            // Reuses a pooled slot when one exists; otherwise it instantiates a new one and adds
            // it to the pool.
            if ( i < items.Count ) {
                items[i].gameObject.SetActive( true );
                item = items[i].transform;
            } else {
                GameObject go = UnityEngine.Object.Instantiate( itemPrefab ) as GameObject;
                items.Add( go.GetComponent<GvGPlayerSlot> () );
                item = go.transform;
            }

            item.parent = listRoot;
            item.localPosition = new Vector3( paddingWidth + x * (cellWidth + paddingWidth), -paddingHeight - y * (cellHeight + paddingHeight), 0f );
            item.localRotation = Quaternion.identity;
            item.localScale = Vector3.one;
        }

        // Pooled slots beyond count are hidden here.
        for ( ; i < items.Count; ++i ) {
            items[i].gameObject.SetActive( false );
        }

        Vector4 clip = listRoot.GetComponent<UIPanel>().clipRange;
        Vector3 size;
        size = new Vector3();
        size.x = clip.z;
        // For example, count 5 gives 2 rows and a height of 2 × 212 = 424. That is taller than a
        // clip height of 420, so the scroll bounds use 424. Shorter content keeps the clip height
        // so the list does not scroll.
        int row = Mathf.CeilToInt( count / 4.0f );
        float height = row * (cellHeight + paddingHeight);
        size.y = height > clip.w ? height : clip.w;
        // The bounds are centered so that their top-left corner sits at the list root's origin,
        // matching the downward cell layout.
        listRoot.GetComponent<UIDraggablePanel>().bounds = new Bounds( new Vector3(size.x / 2f, -size.y / 2f, size.z / 2f), size );
        listRoot.GetComponent<UIDraggablePanel>().ResetPosition();

        // Copying is turned off only on the attack tab when the attack slots are uncapped.
        bool canCopy = (!(isAttack && detail.attackSlotMax == -1));
        // Each pooled slot is activated and then filled. Entries past slots.Length get the
        // add-myself button only in the Normal state when the player is not already on this side;
        // otherwise they are cleared and hidden.
        for ( i = 0; i < items.Count; ++i ) {
            items[i].gameObject.SetActive( true );
            if (i < slots.Length)
            {
                // The click handlers depend on the state. Normal allows removal and opens friend
                // info, CombatEnemy opens a versus fight, CombatFriend opens player info, and any
                // other state leaves the slot empty.
                switch (buildingState)
                {
                    case GvGBuildingDetailState.Normal:
                        items[i].SetContent(
                            slots[i], canManage, isAttack, canCopy,
                            OnClickRemovePlayer, OnClickFriendPlayer
                        );
                        break;
                    case GvGBuildingDetailState.CombatEnemy:
                        items[i].SetContent(
                            slots[i], canManage, isAttack, canCopy,
                            null, OnClickEnemyPlayer
                        );
                        break;
                    case GvGBuildingDetailState.CombatFriend:
                        items[i].SetContent(
                            slots[i], canManage, isAttack, canCopy,
                            null, OnClickFriendPlayer
                        );
                        break;
                    default:
                        items[i].SetContent(null, false, false, false, null, null);
                        break;
                }
            }
            else if (buildingState == GvGBuildingDetailState.Normal && CheckExist(isAttack) == false)
            {
                items[i].SetContent(null, false, false, false, null, null, OnClickAddMyself);
            }
            else
            {
                items[i].SetContent(null, false, false, false, null, null);
                items[i].gameObject.SetActive(false);
            }
        }
    }
}
