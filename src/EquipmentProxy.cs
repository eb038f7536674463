/*
 * Keeps the player's equipment list from the server and derives the data for the sacrifice and
 * clean-up panels from it. Fetch and fit requests share one completion handler, which replaces
 * PlayersEquipments and then sends "sideBarClick" with the module that asked. Upgrade, resolve,
 * sacrifice and clean-up post to their own endpoints. The fit, sacrifice and clean-up requests,
 * the two sacrifice getters and GetFittedAttri read PlayersEquipments, so a fetch must have
 * completed first. Fitted gids are sent as a comma-terminated list, e.g. gids 3 and 7 give "3,7,".
 */
using System;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentProxy : Proxy
{
    public new const string NAME = "EquipmentProxy";
    public PlayersEquipmentsVO PlayersEquipments;
    int[] DesiredFittedEquipsGIDs;
    private string RequestModule;

    EquipmentSacrifyData mSacrifyVo;
    /// <summary>
    /// Reuses one instance but recomputes it on every get. It is enabled when at least four equips
    /// are fitted and torch is below 9. Example: 4 fitted with torch 8 is enabled; torch 9 is not.
    /// </summary>
    public EquipmentSacrifyData EquipSacrifydata
    {
        get
        {
            if (mSacrifyVo == null)
            {
                mSacrifyVo = new EquipmentSacrifyData();
            }

            mSacrifyVo.vo = PlayersEquipments.classAttr;

            int fitted = 0;
            for (int i = 0; i < PlayersEquipments.equips.Length; i++)
            {
                if (PlayersEquipments.equips[i].IsFitted(PlayersEquipments.PlayerClass))
                {
                    fitted++;
                }
            }

            mSacrifyVo.mEnable = fitted >= 4 && mSacrifyVo.vo.torch < 9;

            return mSacrifyVo;
        }
    }

    /// <summary>
    /// Preview of resist and suppress after the next sacrifice. At torch 9 or above, the current
    /// values are kept. Otherwise the fitted level bonuses are scaled by num1, rounded half up, and
    /// added to the current values. The result is a new object with only those two fields set.
    /// </summary>
    public EquipmentSacrifyData EquipNextSacrifydata
    {
        get
        {
            int resistance = 0;
            int restriction = 0;
            if (EquipSacrifydata.vo.torch >= 9)
            {
                resistance = EquipSacrifydata.vo.resist;
                restriction = EquipSacrifydata.vo.suppress;
            }
            else
            {
                GetFittedAttri(out resistance, out restriction);
                EquipmentSacrifyData data = EquipSacrifydata;

                float num = GDSProxy.Instance.gdsVO.equipSacrifyScale.num1;
                // Fraction of the scaled sum. Example: resist sum 15 with num1 0.3 gives 4.5,
                // fraction 0.5, so 4 + 1 = 5 is added to the current resist of 20, giving 25.
                float value = resistance * num - (int)(resistance * num);
                if (value >= 0.5f)
                {
                    resistance = data.vo.resist + (int)(resistance * num) + 1;
                }
                else
                {
                    resistance = data.vo.resist + (int)(resistance * num);
                }

                float value2 = restriction * num - (int)(restriction * num);
                if (value2 >= 0.5f)
                {
                    restriction = data.vo.suppress + (int)(restriction * num) + 1;
                }
                else
                {
                    restriction = data.vo.suppress + (int)(restriction * num);
                }
            }
            EquipmentSacrifyData temp = new EquipmentSacrifyData();
            temp.vo = new EquipmentSacrifyBaseVO();
            temp.vo.resist = resistance;
            temp.vo.suppress = restriction;
            return temp;
        }

    }

    #region cleanup

    EquipmentCleanUpData mCleanUpVo;
    /// <summary>
    /// Enabled whenever torch is above zero. Like the sacrifice getter, it reuses one instance and
    /// refreshes it on each get.
    /// </summary>
    public EquipmentCleanUpData EquipCleanUpdata
    {
        get
        {
            if (mCleanUpVo == null)
            {
                mCleanUpVo = new EquipmentCleanUpData();
            }

            mCleanUpVo.vo = PlayersEquipments.classAttr;

            // Keeps vo non-null even when the server sent no classAttr, so mEnable and callers can
            // read it.
            if (mCleanUpVo.vo == null)
            {
                mCleanUpVo.vo = new EquipmentSacrifyBaseVO();
            }

            mCleanUpVo.mEnable = mCleanUpVo.vo.torch > 0;

            return mCleanUpVo;
        }
    }

    #endregion

    /// <summary>
    /// Sums suppress and resist over fitted equips from the level table by subtype and level.
    /// Equips with no table entry add nothing.
    /// </summary>
    public void GetFittedAttri(out int resistance, out int restriction)
    {
        restriction = 0;
        resistance = 0;
        for (int i = 0; i < PlayersEquipments.equips.Length; i++)
        {
            EquipmentData item = PlayersEquipments.equips[i];
            if (item.IsFitted(PlayersEquipments.PlayerClass))
            {
                GDS_EquipmentLevelInfo dataInfo = GDSProxy.Instance.GetEquipmentLevelInfo(item.subtype, item.level);
                if (dataInfo != null)
                {
                    restriction += dataInfo.suppress;
                    resistance += dataInfo.resist;
                }
            }
        }
    }

    public EquipmentProxy()
        : base(NAME)
    {
    }

    public void RequestPlayersEquipments(string _requestModule = null)
    {
        // Remembered until the reply arrives, then used as the sideBarClick target.
        RequestModule = _requestModule;

        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "EquipmentService.getEquips");
        DServerConnection.instance.Post<PlayersEquipmentsVO>("api/equipment/getEquips.php", parames, RequestPlayersEquipmentsCompleted);
    }

    public void RequestUpgradeEquipment(int gid, int commonUsed, int rareUsed)
    {
        // No request is sent when no progress of either kind was used.
        if (commonUsed == 0 && rareUsed == 0) return;
        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "EquipmentService.upgradeEquip");
        parames.Add("gid", gid.ToString());
        parames.Add("deltaCommonProgress", commonUsed.ToString());
        parames.Add("deltaRareProgress", rareUsed.ToString());

        DServerConnection.instance.Post<EquipmentUpgradeVO>("api/equipment/upgradeEquip.php", parames, RequestUpgradeEquipmentHandler);
    }

    void RequestUpgradeEquipmentHandler(EquipmentUpgradeVO vo)
    {
        if (vo != null)
        {
            // Runs fixData on the returned equip before the notification.
            vo.equ.fixData();
            SendNotification("module_equipment_upgrade_reply", vo);
        }
    }

    void RequestPlayersEquipmentsCompleted(PlayersEquipmentsVO equips)
    {
        if (equips != null)
        {
            equips.fixData();

            // A negative material count in the reply keeps the previously held value, e.g. -1
            // keeps the old RawMaterialA. With no earlier data, the negative value stays.
            if (equips.RawMaterialA < 0 && PlayersEquipments != null)
            {
                equips.RawMaterialA = PlayersEquipments.RawMaterialA;
            }
            if (equips.RawMaterialB < 0 && PlayersEquipments != null)
            {
                equips.RawMaterialB = PlayersEquipments.RawMaterialB;
            }
            PlayersEquipments = equips;

            if (equips.classAttr == null)
            {
                Debug.LogError("the classAttr is null from server");
            }

            // Read and cleared before notifying, so a later request without a module falls back to
            // "module_equipment_fit".
            string module = RequestModule;
            RequestModule = null;
            SendNotification("sideBarClick", string.IsNullOrEmpty(module) ? "module_equipment_fit" : module);
        }
    }

    /// <summary>
    /// Sends the gids of all currently fitted equips; the reply takes the same path as a fetch.
    /// </summary>
    public void RequestFitEquipments(string _requestModule = null)
    {
        string fittedEquipsGIDs = string.Empty;
        RequestModule = _requestModule;
        foreach (EquipmentData item in PlayersEquipments.equips)
        {
            if (item.IsFitted(PlayersEquipments.PlayerClass))
            {
                fittedEquipsGIDs += item.gid.ToString() + ",";
            }
        }

        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "EquipmentService.upPartyEquip");
        parames.Add("gid", fittedEquipsGIDs);
        DServerConnection.instance.Post<PlayersEquipmentsVO>("api/equipment/upPartyEquip.php", parames, RequestPlayersEquipmentsCompleted);
    }

    [Obsolete]
    public bool HasSuit(int classId)
    {
        return true;
    }

    public void RequestResolve(int[] equipsGIDs)
    {
        // An empty array sends an empty gid string.
        string gids = string.Empty;
        foreach (int id in equipsGIDs)
        {
            gids += id.ToString() + ",";
        }

        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "EquipmentService.resolveEquip");
        parames.Add("gid", gids);
        DServerConnection.instance.Post<PlayersEquipmentsVO>("api/equipment/resolveEquip.php", parames, RequestResolveCompleted);
    }

    /// <summary>
    /// 分解成功
    /// </summary>
    /// <param name="vo"></param>
    public void RequestResolveCompleted(PlayersEquipmentsVO vo)
    {
        // Gains are the difference from the old totals, taken before ResolveEquipment applies the
        // reply. Example: 100 before and 130 after gives 30. Nothing happens without earlier data
        // or on failure.
        if (vo != null && PlayersEquipments != null && vo.success)
        {
            vo.ResolveGotMaterialA = vo.RawMaterialA - PlayersEquipments.RawMaterialA;
            vo.ResolveGotMaterialB = vo.RawMaterialB - PlayersEquipments.RawMaterialB;
            PlayersEquipments.ResolveEquipment(vo);
            ApplicationFacade.Instance.SendNotification("notification_equipment_resolve_reply", vo);
        }
    }

    /// <summary>
    /// 装备强化
    /// </summary>
    public void RequestSacrify()
    {
        string fittedEquipsGIDs = string.Empty;
        foreach (EquipmentData item in PlayersEquipments.equips)
        {
            if (item.IsFitted(PlayersEquipments.PlayerClass))
            {
                fittedEquipsGIDs += item.gid.ToString() + ",";
            }
        }

        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "EquipmentService.strengthenEquip");
        parames.Add("gid", fittedEquipsGIDs);
        DServerConnection.instance.Post<BaseVO>("api/equipment/strengthenEquip.php", parames, OnSacrifyCompleted);
    }

    void OnSacrifyCompleted(BaseVO vo)
    {
        if (vo.success)
        {
            // Both panels are computed from the held PlayersEquipments, which this reply does not
            // update.
            EquipmentSacrifyResultView.Show(EquipSacrifydata, EquipNextSacrifydata,
                    () =>
                        {
                            ApplicationFacade.Instance.SendNotification("module_equipment_sacrify_close", true);
                        });
        }
    }

    /// <summary>
    /// 装备清除祝福
    /// </summary>
    public void RequestCleanUp()
    {
        string fittedEquipsGIDs = string.Empty;
        foreach (EquipmentData item in PlayersEquipments.equips)
        {
            if (item.IsFitted(PlayersEquipments.PlayerClass))
            {
                fittedEquipsGIDs += item.gid.ToString() + ",";
            }
        }

        Dictionary<string, string> parames = new Dictionary<string, string>();
        parames.Add("action", "EquipmentService.decomposeEquip");
        parames.Add("gid", fittedEquipsGIDs);
        DServerConnection.instance.Post<EquipmentCleanUpVO>("api/equipment/decomposeEquip.php", parames, OnCleanUpCompleted);
    }



    void OnCleanUpCompleted(EquipmentCleanUpVO vo)
    {
        if (vo.success)
        {
            // The message shows RawMaterialA from the held classAttr, not from this reply.
            int mat = EquipCleanUpdata.vo.RawMaterialA;

            string msg = DataStr.getString("eq.clear.shardsReturn", mat);

            ConfirmationVO data = new ConfirmationVO(
                msg,
               string.Empty,
               1,
               (bool yes) =>
               {
                   // Whatever the answer, confirming closes the clean-up module.
                   ApplicationFacade.Instance.SendNotification("module_equpment_cleanup_close", true);
               },
               false);

            ApplicationFacade.Instance.SendNotification("showConfirmation", data);
        }
    }
}
