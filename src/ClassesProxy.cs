/*
 * Builds class-service requests through the base proxy's GenDic and Post and turns their replies
 * into notifications. The full ClassInfo replies from get, switch and talent upgrade all end in
 * OnGetClassInfo. It stores classInfo, runs FixData, works out which class index to show and sends
 * "command_class_ok". Simple-class replies are forwarded unchanged as "module_switch_class" or
 * "module_switch_class_finish". The clickClass field carries the id passed to GetClassInfo through
 * to its reply; switch and upgrade replies reset it to -1 so the server's selected class is shown
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;




/// <summary>
/// 类修行相关proxy
/// </summary>
public class ClassesProxy : BaseProxy
{

    public new const string NAME = "ClassesProxy";

    public ClassesProxy()
        : base(NAME)
    {
    }

    /// <summary>
    /// 当前类VO
    /// </summary>
    public ClassInfo classInfo
    {
        get;
        protected set;
    }

    /// <summary>
    /// -1 means no class was clicked, so OnGetClassInfo falls back to the reply's selectedClass.
    /// </summary>
    private int clickClass = -1;

    /// <summary>
    /// 获取完整的类VO
    /// </summary>
    /// <param name="clickClassId">点击查看的类id</param>
    /// <param name="refreshBackend">是否只用于后端刷新缓存（不会有回调）</param>
    public void GetClassInfo(int clickClassId, bool refreshBackend = false)
    {
        // Stored before the request so the reply handler can read it; a second call before the
        // reply arrives overwrites it.
        clickClass = clickClassId;
        Dictionary<string, string> dic = GenDic("UserClassService.getClassInfo", null);

        // A backend refresh posts with no callback, so classInfo is left unchanged and no
        // notification is sent.
        if (refreshBackend)
        {
            dic.Add("ignoreRetry", "true");
            Post<BaseVO>(dic, null, null);
        }
        else
        {
            //异步解析 返回主线程处理
            Post<ClassInfo>(dic, delegate(ClassInfo _classInfo)
            {
                this.OnGetClassInfo(_classInfo);
            }, null);
        }
    }

    /// <summary>
    /// 类切换请求
    /// </summary>
    /// <param name="targetClassId">要切换的类id</param>
    public void SwitchClass(int targetClassId)
    {
        Dictionary<string, string> dic = GenDic("UserClassService.switchToClass", null);
        dic.Add("classId", targetClassId.ToString());
        //异步解析 返回主线程处理
        Post<ClassInfo>(dic, this.OnUpdateClassInfo, null);
    }

    /// <summary>
    /// 获取简单的类信息，用于界面左上角显示
    /// </summary>
    public void GetSimpleClassInfo()
    {
        Dictionary<string, string> dic = GenDic("UserClassService.getCurrentClass", null);
        //异步解析 返回主线程处理
        Post<SimpleClassVO>(dic, this.OnGetSimpleClass, null);
    }

    /// <summary>
    /// 类切换请求(简单处理方式，切换完成后自动关闭面板且刷新角色界面数据)
    /// </summary>
    /// <param name="targetClassId">要切换的类id</param>
    public void SwitchSimpleClass(int targetClassId)
    {
        Dictionary<string, string> dic = GenDic("UserClassService.setCurrentClass", null);
        dic.Add("classId", targetClassId.ToString());
        //异步解析 返回主线程处理
        Post<SimpleClassVO>(dic, this.OnSwitchSimpleClass, null);
    }

    /// <summary>
    /// 提升通用天赋
    /// </summary>
    public void UpgradeSharedTalent(int classId, int talentId)
    {
        UpgradeTalent(classId, talentId, false, false);
    }

    /// <summary>
    /// 升级专有天赋
    /// </summary>
    public void UpgradePrivateTalent(int classId, int talentId, bool isCombat)
    {
        UpgradeTalent(classId, talentId, true, isCombat);
    }

    protected void UpgradeTalent(int classId, int talentId, bool isPrivate, bool isCombat = false)
    {
        // The nested choice picks the method name: isPrivate false gives upgradeSharedTalent
        // whatever isCombat is; isPrivate true gives upgradeCombatTalent when isCombat is set and
        // upgradeClassTalent otherwise.
        Dictionary<string, string> dic = GenDic(isPrivate ? isCombat ? "UserClassService.upgradeCombatTalent" : "UserClassService.upgradeClassTalent" : "UserClassService.upgradeSharedTalent", null);
        dic.Add("classId", classId.ToString());
        dic.Add("talentId", talentId.ToString());

        //异步解析 返回主线程处理
        Post<ClassInfo>(dic, this.OnUpgradeTalent, null);
    }

    /// <summary>
    /// 获取类信息返回
    /// </summary>
    protected void OnGetClassInfo(ClassInfo info, bool isInit = true)
    {
        classInfo = info;
        // FixData runs before the index is computed and before listeners receive the object.
        classInfo.FixData();
        // One is subtracted from either source: with clickClass -1 and selectedClass 3 the result
        // is 2; otherwise the clicked id plus one goes through GetClassIndex and then one is
        // subtracted.
        classInfo.clickClass = (clickClass == -1 ? info.selectedClass : ClassesMediator.GetClassIndex(clickClass + 1)) - 1;
        // isInit is true only for replies to GetClassInfo; switch and upgrade replies pass false
        // so listeners can tell them apart.
        info.isInit = isInit;
        SendNotification("command_class_ok", info);
    }

    /// <summary>
    /// 更新类信息（转职、技能升级调用）
    /// </summary>
    protected void OnUpdateClassInfo(ClassInfo info)
    {
        // Resetting before the shared handler makes the shown class follow the server's
        // selectedClass after a switch.
        clickClass = -1;
        OnGetClassInfo(info, false);
    }

    /// <summary>
    /// 获取SimpleClass信息
    /// </summary>
    protected void OnGetSimpleClass(SimpleClassVO info)
    {
        SendNotification("module_switch_class", info);
    }

    /// <summary>
    /// 转职执行返回
    /// </summary>
    protected void OnSwitchSimpleClass(SimpleClassVO info)
    {
        SendNotification("module_switch_class_finish", info);
    }

    /// <summary>
    /// 天赋升级请求返回
    /// </summary>
    protected void OnUpgradeTalent(ClassInfo info)
    {
        // Same reset as a switch, so after an upgrade the view returns to the selected class.
        clickClass = -1;
        OnGetClassInfo(info, false);
    }
}
