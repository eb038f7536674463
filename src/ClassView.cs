/*
 * Drives the class screen: a carousel of class icons, the talent list of the centered class under
 * one of three tabs, and a panel of talents whose upgrade timers are running. SetContent takes a
 * ClassInfo, gathers every talent with time left, then rebuilds list, icons, panel and progress
 * slots in that order. Buttons and drag-centering move m_nIndex, and OnMoved syncs details,
 * effects and list to the icon there. Update counts the timers down each frame, pushes formatted
 * times to the widgets, and on expiry removes the talent, rebuilds the list and asks the proxy to
 * reload.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;
using PrideRo;

public class ClassView : MonoBehaviour
{
    /// <summary>
    /// Game objects of the talent list items; ClearItems destroys them before each rebuild.
    /// </summary>
    private List<GameObject> m_lstItems = new List<GameObject>();

    /// <summary>     
    /// ActionHandler。由 Mediator 来实现这个阶段
    /// </summary>
    public IActionHandler actionHandler;

    public ClassTalentItem itemClone;
    public UIGrid itemGrid;
    public UIGrid classesGrid;
    public GameObject iconClone;
    public UICenterOnChild classesCenter;
    public UILabel classDespLabel;
    public UILabel classNameLabel;
    public UILabel currLvLabel;
    public UISlider expSlider;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject selectBtn;
    public UILabel selectLabel;
    public UILabel classesCoinLabel;

    public UIDraggablePanel m_DragPanel;
    public UIDraggablePanel m_RightPanel;

    /// <summary>
    /// Position of the centered icon in m_lstIcons, clamped by OnLeft and OnRight to 0 through
    /// m_nMaxIndex - 1.
    /// </summary>
    private int m_nIndex = 0;
    /// <summary>
    /// Number of gvg classes, set in UpdateClasses.
    /// </summary>
    private int m_nMaxIndex = 0;

    private ClassInfo m_classInfo;
    /// <summary>
    /// Talents with leftTime above zero from the shared, gvg and combat sets; Update counts them
    /// down and drops each one that runs out.
    /// </summary>
    private List<TalentVO> upgradeTalentVOs = new List<TalentVO>();
    enum SkillType
    {
        shared = 0,
        gvg,
        combat,
    }
    /// <summary>
    /// Tab whose talents UpdateItems lists; starts on gvg.
    /// </summary>
    private SkillType m_currentTab = SkillType.gvg;
    private List<ClassTalentItem> classTalentItemList = new List<ClassTalentItem>();
    public GameObject m_selectObj;
    public GameObject[] effects;
    public GameObject upgradeSketchObj;
    public GameObject progressOpenBtn;
    public GameObject progressCloseBtn;
    public GameObject progressGroupObj;
    public UILabel progressLeftTimeLabel;
    public OTA_UITexture progressTexture;
    public UISprite progressMaskSprite;
    public UISprite progressBgSprite;
    public OTA_UITexture coinIcon;
    public List<TalentVO> upgradeTalents;
    public List<ClassTalentUpgradeItem> progressTalents;

    /// <summary>
    /// One ClassIcon per gvg class, in the order of m_classInfo.classes.Values, so an index here
    /// lines up with m_nIndex.
    /// </summary>
    private List<ClassIcon> m_lstIcons = new List<ClassIcon>();

    /// <summary>
    /// Talents shown in the list for the current tab, sorted by Compare; every list item receives
    /// this same list.
    /// </summary>
    private List<TalentVO> shareSkills = new List<TalentVO>();
    private List<ClassVO> classList = new List<ClassVO>();
    private Dictionary<string, ClassVO> classesList;

    private int oldIndex = -1;
    // new boot use
    public GameObject FTE_fake_arrow;
    public GameObject FTE_fake_arrowLeft;

    public Transform ClassCoinTopLeft;
    public Transform ClassCoinBottomRight;

    /// <summary>
    /// Set by SetContent so that Update centers the carousel on clickClass once, on a later frame.
    /// </summary>
    private bool bInitMoveIndex = false;

    // Use this for initialization
    void Start()
    {
        // The template stays hidden; UpdateItems activates each clone it makes.
        itemClone.gameObject.SetActive(false);
        this.selectLabel.text = DataStr.getString("Class.button.select");
    }

    public void Initialize()
    {

    }

    public void SetContent(object obj)
    {
        ClassInfo info = obj as ClassInfo;
        // A body that is not a ClassInfo is ignored and the previous content stays.
        if (info == null) return;
        m_classInfo = info;
        upgradeTalentVOs.Clear();
        // Running timers are gathered from all three talent sets in dictionary order; the first
        // one found drives the sketch panel.
        foreach(TalentVO tvo in m_classInfo.sharedTalent.Values)
        {
            if(tvo.leftTime > 0)
            {
                upgradeTalentVOs.Add(tvo);
            }
        }
        foreach(ClassVO cvo in m_classInfo.classes.Values)
        {
            foreach(TalentVO tvo in cvo.talent.Values)
            {
                if(tvo.leftTime > 0)
                {
                    upgradeTalentVOs.Add(tvo);
                }
            }
        }
        foreach(ClassVO cvo in m_classInfo.combatClasses.Values)
        {
            foreach(TalentVO tvo in cvo.talent.Values)
            {
                if(tvo.leftTime > 0)
                {
                    upgradeTalentVOs.Add(tvo);
                }
            }
        }
        // On first load the list shows the selected class; afterwards the class at index + 1, so
        // index 0 gives class 1.
        UpdateItems(m_classInfo.isInit ? m_classInfo.selectedClass : m_nIndex + 1);
        UpdateClasses();
        UpdateSketch();
        UpdateTalentProgress();

        // Centering waits for Update, after UpdateClasses has built the icons.
        if (m_classInfo.clickClass >= 0 && m_classInfo.isInit)
            bInitMoveIndex = true;
    }

    void UpdateSketch()
    {
        if(this.upgradeTalentVOs != null)
        {
            // With no running upgrade the panel is hidden and its open button stops taking clicks.
            if(upgradeTalentVOs.Count == 0)
            {
                progressOpenBtn.collider.enabled = false;
                progressTexture.gameObject.SetActive(false);
                progressLeftTimeLabel.text = "";
                progressGroupObj.SetActive(false);
            }else
            {
                progressGroupObj.SetActive(true);
                progressTexture.gameObject.SetActive(true);
                progressOpenBtn.collider.enabled = true;
                // Only the first running talent is pictured; at level 0 it uses the picture of its
                // level 1 entry.
                if (upgradeTalentVOs[0].level == 0)
                {
                    this.progressTexture.SetMiscRes(GDSProxy.Instance.gdsVO.talentLevel[upgradeTalentVOs[0].talentId.ToString()][(upgradeTalentVOs[0].level + 1).ToString()].picId, true, AssetPoolId.GVG_OTHERS, true);
                }
                else
                {
                    this.progressTexture.SetMiscRes(GDSProxy.Instance.gdsVO.talentLevel[upgradeTalentVOs[0].talentId.ToString()][upgradeTalentVOs[0].level.ToString()].picId, true, AssetPoolId.GVG_OTHERS, true);
                }
                UpdateSketchInfo();
            }
               
        }
    }
    void UpdateSketchInfo(string formatTime = "")
    {
        progressLeftTimeLabel.text = formatTime;
        // Mask fill is the share of time left, e.g. leftTime 30 of timeRequire 120 gives 0.25; the
        // check keeps a zero requirement out of the division.
        if(upgradeTalentVOs[0].timeRequire > 0)
        {
            progressMaskSprite.fillAmount = upgradeTalentVOs[0].leftTime/upgradeTalentVOs[0].timeRequire;
        }else
        {
            progressMaskSprite.fillAmount = 0;
        }
    }

    void OnSelectCombat()
    {
        this.m_currentTab = SkillType.combat;
        UpdateItems(GetSelectClassesId());
    }

    void OnSelectGVG()
    {
        this.m_currentTab = SkillType.gvg;
        UpdateItems(GetSelectClassesId());
    }

    void OnSelectGeneral()
    {
        this.m_currentTab = SkillType.shared;
        UpdateItems(GetSelectClassesId());
    }

    void UpdateTalentProgress()
    {
        if(upgradeTalentVOs != null)
        {
            // Slots are filled in order from the timers; timers beyond the number of slots get no
            // slot.
            for(int i=0;i<this.upgradeTalentVOs.Count && i < progressTalents.Count;i++)
            {
                progressTalents[i].SetContent(upgradeTalentVOs[i]);
                progressTalents[i].gameObject.SetActive(true);
            }
            // Leftover slots are hidden and detached, so Update's talentId match skips them.
            for(int i = upgradeTalentVOs.Count; i<progressTalents.Count && i < progressTalents.Count; i++)
            {
                progressTalents[i].gameObject.SetActive(false);
                progressTalents[i].ClearData();
            }
            // Height is 108 for each running timer, capped at two: three timers give 216.
            progressBgSprite.transform.localScale = new Vector3(650, (upgradeTalentVOs.Count > 2 ? 2 : upgradeTalentVOs.Count) * 108, 1);
        }
    }

    void RefreshBackendClasses()
    {
        ClassesProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ClassesProxy") as ClassesProxy;
        // Reloads class info through the proxy with the same -1 argument the mediator uses when no
        // class is requested.
        proxy.GetClassInfo(-1, true);
    }
    void RemoveTimeOutTalent(int talentid)
    {
        for(int i=0;i<this.upgradeTalentVOs.Count;i++)
        {
            if(upgradeTalentVOs[i].talentId == talentid)
            {
                // Only the first entry with this id is removed; the panel and slots are rebuilt
                // and a proxy reload is scheduled with a delay of 1000.
                upgradeTalentVOs.RemoveAt(i);

                UpdateSketch();
                UpdateTalentProgress();
                FPSDisplay.SetTimeout(1000, this.RefreshBackendClasses);

                break;
            }
        }
    }

    void ClearItems()
    {
        foreach (GameObject obj in m_lstItems)
        {
            GameObject.DestroyImmediate(obj);
        }
        m_lstItems.Clear();
    }
    /// <summary>
    /// Rebuilds the talent list for classesId; when talentId is given, that talent's Upgrade runs
    /// on the gathered list and every item is refreshed afterwards.
    /// </summary>
    void UpdateItems(int classesId, int talentId=-1)
    {
        if (m_classInfo == null)
            return;

        ClearItems();

        shareSkills.Clear();

        // The shared tab ignores classesId.
        if (m_currentTab == SkillType.shared)
        {
            foreach (TalentVO talentVo in m_classInfo.sharedTalent.Values)
            {
                shareSkills.Add(talentVo);
            }
        }
        else
        {
            // Any tab other than gvg reads the combat classes.
            Dictionary<string, ClassVO> classes = m_currentTab == SkillType.gvg ? m_classInfo.classes : m_classInfo.combatClasses;
            if (null != classes)
            {
                foreach (ClassVO classVo in classes.Values)
                {
                    if (classesId == classVo.classId)
                    {
                        // selectedClassVO is set only the first time a class matches.
                        if (selectedClassVO == null)
                        {
                            selectedClassVO = classVo;
                        }
                        foreach (TalentVO talentVo in classVo.talent.Values)
                        {
                            shareSkills.Add(talentVo);
                        }
                    }
                }
            }
        }
        shareSkills.Sort(Compare);
        classTalentItemList.Clear();
        bool refresh = false;
        foreach (TalentVO talentVo in shareSkills)
        {
            if (talentId >= 0 && talentVo.talentId == talentId)
            {
                talentVo.Upgrade(shareSkills);
                refresh = true;
            }
            ClassTalentItem item = GameObject.Instantiate(itemClone) as ClassTalentItem;
            m_lstItems.Add(item.gameObject);

            item.shareSkills = shareSkills;
            item.transform.parent = itemGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // Padding to four digits makes names compare in numeric order, e.g. item0042 before
            // item0100.
            item.name = "item" + talentVo.talentId.ToString().PadLeft(4, '0');
            item.gameObject.SetActive(true);
            item.SetInfo(this.m_classInfo.classCoin, talentVo, classesId, m_classInfo);
            classTalentItemList.Add(item);
        }
        itemGrid.Reposition();
        // Scrolls the list back to its start after the rebuild.
        m_RightPanel.ResetPosition();
        if (refresh)
        {
            foreach (ClassTalentItem item in classTalentItemList)
            {
                item.Refresh();
            }
        }
    }
    /// <summary>
    /// Orders by descending config index, then descending talentId: indices 5 and 3 put the index 5
    /// talent first, and equal indices with ids 12 and 7 put 12 first.
    /// </summary>
    int Compare(TalentVO left, TalentVO right)
    {
        GDS_Talent lVal = GDSProxy.Instance.GetTalentConfig(left.talentId);
        GDS_Talent rVal = GDSProxy.Instance.GetTalentConfig(right.talentId);
        if (lVal.index > rVal.index) return -1;
        if (lVal.index == rVal.index)
        {
            if (left.talentId > right.talentId) return -1;
            return left.talentId < right.talentId ? 1 : 0;
        }
        return 1;
    }
    void ClearIcons()
    {
        foreach(ClassIcon cli in m_lstIcons)
        {
            cli.Destory();
        }
        m_lstIcons.Clear();
    }
    void UpdateClasses()
    {
        if (m_classInfo == null)
            return;

        // Handlers are assigned, not added, so repeated rebuilds keep a single handler per button.
        UIEventListener.Get(this.leftBtn).onClick = OnLeft;
        UIEventListener.Get(this.rightBtn).onClick = OnRight;
        UIEventListener.Get(selectBtn).onClick = OnSelect;

        // The carousel's upper bound counts gvg classes only.
        m_nMaxIndex = m_classInfo.classes.Count;
        classesCoinLabel.text = m_classInfo.classCoin.ToString();

        ClearIcons();
        classList.Clear();

        int i = 0;
        // effects is read by position, so it needs at least one entry per gvg class; each icon's
        // effect is parented under the icon itself.
        foreach (ClassVO classVo in m_classInfo.classes.Values)
        {
            GameObject obj = GameObject.Instantiate(iconClone) as GameObject;
            obj.SetActive(true);
            obj.transform.parent = classesGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = new Vector3(233, 252);
            // Icons are named 0, 1, 2 and so on in creation order.
            obj.name = m_lstIcons.Count.ToString();
            ClassIcon textureIcon = new ClassIcon(obj, classVo, effects[i++], obj);
            m_lstIcons.Add(textureIcon);
        }
        classesGrid.Reposition();
        UpdateClassDetail(m_classInfo, GetSelectClassesId());
        MoveIndex();
        // The select button is off when the class at index + 1 is already the selected one.
        if (m_classInfo.selectedClass == m_nIndex + 1)
            selectBtn.GetComponent<UIImageButton>().isEnabled = false;
        else
            selectBtn.GetComponent<UIImageButton>().isEnabled = true;
    }
    void MoveIndex()
    {
        // Hides the selected marker, blanks every icon, reloads only the icon at m_nIndex and
        // centers on it; m_lstIcons must hold an entry at m_nIndex.
        m_selectObj.SetActive(false);
        ClassIcon icon = null;
        for (int i = 0; i < m_lstIcons.Count; i++)
        {
            icon = m_lstIcons[i];
            icon.Clear();
        }
        icon = m_lstIcons[m_nIndex];
        icon.Refresh();

        classesCenter.MoveIndex(m_nIndex);
    }
    void UpdateClassDetail(ClassInfo info, int classesId)
    {
        // classesId must be a gvg class id, since GetClassVO looks only in classes.
        ClassVO vo = GetClassVO(classesId);

        currLvLabel.text = DataStr.getString("class.classLevel.text.level", vo.level);
        classDespLabel.text = ClassesMediator.GetClassDesc(classesId);
        classNameLabel.text = ClassesMediator.GetClassName(classesId);
        // The bar measures xp against the next level's requirement, e.g. xp 50 of classExp 200
        // gives 0.25; with no next level or a zero requirement it shows full.
        ClassLevel level = GDSProxy.Instance.GetClassLevelConfig(vo.level + 1);
        if (level != null)
        {
            ClassLevel xp = level;
            if (xp.classExp != 0)
            {
                expSlider.sliderValue = (float)vo.xp / xp.classExp;
            }
            else
            {
                expSlider.sliderValue = 1;
            }

        }
        else
        {
            expSlider.sliderValue = 1;
        }
    }

    int GetSelectClassesId()
    {
        // Before any icon exists or when the index is out of range, class 1 is used.
        if (m_nIndex < 0 || m_nIndex >= m_lstIcons.Count)
        {
            return 1;
        }

        return m_lstIcons[m_nIndex].classesId;
    }

    ClassVO GetClassVO(int classid)
    {
        if (m_classInfo != null)
        {
            foreach (ClassVO cvo in m_classInfo.classes.Values)
            {
                if (cvo.classId == classid)
                    return cvo;
            }
        }
        return null;
    }

    void OnSelect(GameObject obj)
    {
        ClassesProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ClassesProxy") as ClassesProxy;
        proxy.SwitchClass(GetSelectClassesId());
    }

    void OnLeft(GameObject obj)
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        for (int i = 0; i < m_lstIcons.Count; i++)
        {
            m_lstIcons[i].EnableEffect = false;
        }

        oldIndex = m_nIndex;
        m_nIndex--;
        // Clamps at the first icon, so repeated taps stay at 0.
        m_nIndex = m_nIndex < 0 ? 0 : m_nIndex;

        MoveIndex();
    }
    void OnRight(GameObject obj)
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        for (int i = 0; i < m_lstIcons.Count; i++)
        {
            m_lstIcons[i].EnableEffect = false;
        }

        oldIndex = m_nIndex;
        m_nIndex++;
        // Clamps at the last icon: with 4 classes, index 3 stays 3.
        m_nIndex = m_nIndex > m_nMaxIndex - 1 ? m_nMaxIndex - 1 : m_nIndex;

        MoveIndex();
    }

    public void OnClickRight(GameObject obj)
    {
        this.OnRight(obj);
    }

    public void OnClickLeft(GameObject obj)
    {
        this.OnLeft(obj);
    }

    public GameObject getFteBtnObject()
    {
        // The right arrow is the hint target unless the carousel is on its last class; then the
        // left one is.
        if (m_nIndex < m_nMaxIndex - 1)
        {
            return FTE_fake_arrow;
        }
        else
        {
            return FTE_fake_arrowLeft;
        }
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    /// <summary>
    /// Receives the centered child's index; id remembers the class last shown so the list is
    /// rebuilt only when the class changes.
    /// </summary>
    void OnMoved(UICenterOnChild.CenterInfo info)
    {
        if (m_classInfo != null)
        {
            m_nIndex = info.index;
            if (id != GetSelectClassesId())
            {
                UpdateItems(GetSelectClassesId());
            }

            id = GetSelectClassesId();
            UpdateClassDetail(m_classInfo, id);
            // All effects go off, then only the icon of the shown class lights up.
            foreach (ClassIcon icon in m_lstIcons)
            {
                icon.EnableEffect = false;
            }
            foreach (ClassIcon icon in m_lstIcons)
            {
                if (icon.classesId == id)
                {
                    icon.EnableEffect = true;
                }
            }
            ClassIcon item = null;
            for (int i = 0; i < m_lstIcons.Count; i++)
            {
                item = m_lstIcons[i];
                item.Refresh();
            }
            item = m_lstIcons[m_nIndex];
            item.Refresh();
            // The marker and the disabled select button both mean the shown class is already the
            // selected one.
            m_selectObj.SetActive(id == m_classInfo.selectedClass);
            selectBtn.GetComponent<UIImageButton>().isEnabled = !(id == m_classInfo.selectedClass);
            // Each arrow hides at its end of the carousel.
            leftBtn.SetActive(m_nIndex > 0);
            rightBtn.SetActive(m_nIndex < m_nMaxIndex - 1);
        }
    }
    /// <summary>
    /// Class id last shown by OnMoved; -1 forces the next OnMoved to rebuild the list, and
    /// ClassesMediator resets it on switch-out.
    /// </summary>
    public int id = -1;
    private ClassVO selectedClassVO = null;
    void Update()
    {
        // While the carousel is dragged, effects and marker stay hidden until OnMoved shows them
        // again.
        if (m_DragPanel.IsMoving())
        {
            foreach (ClassIcon icon in m_lstIcons)
            {
                icon.EnableEffect = false;
            }
            m_selectObj.SetActive(false);
        }
        
        if (bInitMoveIndex)
        {
            m_nIndex = m_classInfo.clickClass;
            MoveIndex();
            bInitMoveIndex = false;
        }


        if (upgradeTalentVOs.Count > 0)
        {
            for (int i = 0; i < upgradeTalentVOs.Count; i++)
            {
                // Countdown by frame time; the same TalentVO objects sit in m_classInfo, so the
                // change shows there too.
                upgradeTalentVOs[i].leftTime -= Time.deltaTime;
                if(upgradeTalentVOs[i].leftTime <= 0)
                {
                    int talentId = upgradeTalentVOs[i].talentId;
                    // Expiry removes the talent and rebuilds the list with its id, so that
                    // talent's Upgrade runs.
                    RemoveTimeOutTalent(talentId);
                    UpdateItems(GetSelectClassesId(), talentId);
                }else
                {
                    // The cast to long drops the fraction, so 59.7 seconds left is formatted as
                    // 59.
                    string formatTime = PrideRo.Utils.ts2HSMWithUnit((long)upgradeTalentVOs[i].leftTime);
                    UpdateSketchInfo(formatTime);

                    // Slots and list items are matched by talentId, not by position.
                    foreach(ClassTalentUpgradeItem ctui in progressTalents)
                    {
                        if(ctui.talentInfo != null && ctui.talentInfo.talentId == upgradeTalentVOs[i].talentId)
                        {
                            ctui.UpdateProgress(upgradeTalentVOs[i].talentId, formatTime);
                        }
                    }
                    foreach(ClassTalentItem cti in classTalentItemList)
                    {
                        if(cti.talentInfo != null && cti.talentInfo.talentId == upgradeTalentVOs[i].talentId)
                        {
                            cti.UpdateProgress(upgradeTalentVOs[i].talentId, formatTime, (long)upgradeTalentVOs[i].leftTime);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Screen rectangle spanning both arrow buttons, sized by the left button's localScale: left at
    /// screen x 100, right at 500 and width 60 give x 70 and w 460.
    /// </summary>
    public Vector4 FTEArrowsRegion()
    {
        Transform lR = leftBtn.transform;
        Transform rR = rightBtn.transform;

        float height = lR.localScale.y;
        float width = lR.localScale.x;

        Vector3 l = lR.position;
        l.x -= width / 2;
        l.y -= height / 2;

        Vector3 r = rR.position;

        r.x += width / 2;
        r.y += height / 2;

        Vector3 ll     = MainContainer._instance.mCamera.WorldToScreenPoint(lR.position);
        Vector3 rr     = MainContainer._instance.mCamera.WorldToScreenPoint(rR.position);

        int  x     = (int)(ll.x - width / 2);
        int  y     = (int)(ll.y + height / 2);
        int  w     = (int)(rr.x - ll.x + width);
        int  h     = (int)(height);

        return new Vector4(x,y,w,h);
    }

    public Vector4 FTECoinRegion()
    {
        Transform l = ClassCoinTopLeft;
        Transform r = ClassCoinBottomRight;

        Vector3 ll = MainContainer._instance.mCamera.WorldToScreenPoint(l.position);
        Vector3 rr = MainContainer._instance.mCamera.WorldToScreenPoint(r.position);

        int x = (int)ll.x; 
        int y = (int)ll.y; 
        int w = (int)(rr.x - ll.x); 
        // Screen y grows upward, so top-left minus bottom-right gives a positive height, e.g. 400
        // - 340 = 60.
        int h = (int)(ll.y - rr.y);

        return new Vector4(x,y,w,h);
    }
    void OnCionClick()
    {
        // Shows a confirmation with the coin description text and ConfirmCallback as its handler.
        ConfirmationVO c = new ConfirmationVO(DataStr.getString("item.desc.10052"), string.Empty, 1, ConfirmCallback, false);
        ApplicationFacade.Instance.SendNotification("showConfirmation", c);
    }

    public void ConfirmCallback(bool yes)
    {
        if (yes)
        {
            ApplicationFacade.Instance.SendNotification("hideConfirmation");
        }
    }
}
