/*
 * Lays out and decorates the boss tower floor screen. Awake creates the extra-reward dialog, the
 * exit-reward dialog and the top bar as children. AdjustUI then fits the map and info strip to the
 * screen and the grid size. SetFloor and SetFloorInfo fill the labels, and the star flags make
 * each star pop in only once until ResetStar clears them. ShowExitRewards passes the stars to the
 * reward dialog and broadcasts a door update.
 */
using UnityEngine;

public class BossTowerMapView : MonoBehaviour
{
    /// <summary>
    /// Screen insets in UI units that AdjustUI reserves at the top, right and bottom; margin is
    /// subtracted from both available sizes before the grid is fitted.
    /// </summary>
    private const float paddingTop = 80f;
    private const float paddingRight = 156f;
    private const float paddingBottom = 10f;
    private const float margin = 20f;

    public BossTowerMap map;
    public Transform infoRoot;
    public UILabel floorName;
    public UILabel floorNum;

    public UILabel treasureNum;
    public UILabel bossNum;
    public UILabel doorKeeperNum;

    public TowerMapTopBar topBarPrefab;
    public TowerMapTopBar topBar;

    public TierGachaRewardDialog tierGachaRewardDialogPrefab;
    /// <summary>
    /// Created once in Awake and reused for every extra-reward display.
    /// </summary>
    private TierGachaRewardDialog tierGachaRewardDialog;

    public BossTowerMapRewardDialog bossTowerMapRewardDialogPrefab;
    private BossTowerMapRewardDialog bossTowerMapRewardDialog;

    public GameObject helpPrefab;
    public TowerMapHelp help;

    public UIAtlas ViewMainAtlas;
    public GameObject treasureStar;
    public GameObject bossStar;
    public GameObject doorKeeperStar;

    /// <summary>
    /// These flags stop a star from replaying its pop-in animation each time the counts are
    /// refreshed.
    /// </summary>
    bool treasureStarVisible = false;
    bool bossStarVisible = false;
    bool doorKeeperStarVisible = false;

    void Awake()
    {
        // Each dialog is parented with unit scale and starts inactive, so that its show call
        // brings it up later.
        tierGachaRewardDialog = Instantiate(tierGachaRewardDialogPrefab) as TierGachaRewardDialog;
        tierGachaRewardDialog.transform.parent = transform;
        tierGachaRewardDialog.transform.localScale = Vector3.one;
        tierGachaRewardDialog.gameObject.SetActive(false);

        bossTowerMapRewardDialog = Instantiate(bossTowerMapRewardDialogPrefab) as BossTowerMapRewardDialog;
        bossTowerMapRewardDialog.transform.parent = transform;
        bossTowerMapRewardDialog.transform.localScale = Vector3.one;
        // The exit dialog is pushed to z -500 in the view's local space, apart from the other
        // children.
        bossTowerMapRewardDialog.transform.localPosition = new Vector3(0, 0, -500);
        bossTowerMapRewardDialog.gameObject.SetActive(false);

        topBar = Instantiate(topBarPrefab) as TowerMapTopBar;
        topBar.transform.parent = transform;
        topBar.transform.localScale = Vector3.one;
    }
	
    /// <summary>
    /// Clears the flags as well as hiding the stars, so the next full count animates the stars
    /// again.
    /// </summary>
    public void ResetStar()
    {
        treasureStarVisible = false;
        bossStarVisible = false;
        doorKeeperStarVisible = false;
        treasureStar.SetActive(false);
        bossStar.SetActive(false);
        doorKeeperStar.SetActive(false);
    }

    public void showHelp()
    {
        ApplicationFacade.Instance.SendNotification("module_feature_help", HelpPages.HELP_TYPE.BOSS_TOWER);
    }

    public void SetFloor(int floorId, int orderId)
    {
        // The key is built from the id, e.g. floorId 3 gives "bossTower.floor.name.3".
        floorName.text = DataStr.getString("bossTower.floor.name." + floorId);
        floorNum.text = DataStr.getString("bossTower.floor.status1", orderId);

    }

    public void SetFloorInfo(int treasure, int treasureMax, int boss, int bossMax)
    {
        treasureNum.text = DataStr.getString("bossTower.floor.status2", treasure, treasureMax);
        bossNum.text = DataStr.getString("bossTower.floor.status3", boss, bossMax);
        // The door keeper count reads 0 of 1 while map.hasBoss is true, and 1 of 1 otherwise.
        doorKeeperNum.text = DataStr.getString("bossTower.floor.status4", map.hasBoss ? 0 : 1, 1);

        // A star animates only the first time its count reaches the maximum; e.g. treasure 5 of 5
        // animates, and a later 5 of 5 call does nothing. The door keeper star is handled by
        // SetDoorKeeperStar.
        if (treasure == treasureMax && !treasureStarVisible)
        {
            treasureStarVisible = true;
            ShowAnimation(treasureStar);
        }

        if (boss == bossMax && !bossStarVisible)
        {
            bossStarVisible = true;
            ShowAnimation(bossStar);
        }        
    }

    /// <summary>
    /// Both branches refresh the same label; only the first call after ResetStar plays the star
    /// animation.
    /// </summary>
    public void SetDoorKeeperStar()
    {
        if (!doorKeeperStarVisible)
        {
            doorKeeperStarVisible = true;
            ShowAnimation(doorKeeperStar);
            doorKeeperNum.text = DataStr.getString("bossTower.floor.status4", map.hasBoss ? 0 : 1, 1);
        }
        else
        {
            doorKeeperNum.text = DataStr.getString("bossTower.floor.status4", map.hasBoss ? 0 : 1, 1);
        }
    }

    void ShowAnimation(GameObject go)
    {
        // A null object is ignored; otherwise it is activated and scaled from zero to full size
        // over 0.5 s with an elastic ease.
        if (go != null)
        {
            go.SetActive(true);
            iTween.ScaleTo(go, iTween.Hash("from", Vector3.zero, "to", Vector3.one, "easetype",
                iTween.EaseType.easeOutElastic, "time", 0.5f));
        }
    }

    // --------------------------------------------------------------------------------
    // event listener
    // --------------------------------------------------------------------------------
    public void OnClickToken(GameObject obj)
	{
		// Shows a confirmation holding only the token description text.
		ConfirmationVO vo = new ConfirmationVO (DataStr.getString ("bossTower.towerToken.desc"), string.Empty, 1, null, false);
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}
	
    /// <summary>
    /// Reuses the dialog made in Awake. The title's localize component is turned off before the
    /// title key is set, and the callback is stored before show, so closing the dialog can run it.
    /// ReAdjust runs after show.
    /// </summary>
    public void ShowExtraRewards(QuestRewardNewVO[] rewards, System.Action callback = null)
    {
        SoundHelper.PlaySFX("SFX/BossTower/Treasure", 1);
        tierGachaRewardDialog.setRewards(rewards, -1, -1);
        tierGachaRewardDialog.TitleText.GetComponent<DUILocalize>().enabled = false;
        tierGachaRewardDialog.SetTitleText("bossTower.floor.rewardTitle");
        tierGachaRewardDialog.closeCallback = callback;
        tierGachaRewardDialog.show(true);
        tierGachaRewardDialog.GetComponent<ScreenAdapter>().ReAdjust();
    }

	public void ShowExitRewards(BossTowerMapExitVO vo, System.Action callback = null)
	{
		bossTowerMapRewardDialog.setRewards (vo.rewards, -1, -1);
		bossTowerMapRewardDialog.closeCallback = callback;
		bossTowerMapRewardDialog.show (true);
		bossTowerMapRewardDialog.GetComponent<ScreenAdapter> ().ReAdjust ();

		// Index 0 is treasure, 1 is boss and 2 is door keeper. World positions and active states
		// are passed, so the dialog knows which stars are showing and where.
		Vector3[] stars = new Vector3[3];
		bool[] visibles = new bool[3];
		stars [0] = treasureStar.transform.position;
		stars [1] = bossStar.transform.position;
		stars [2] = doorKeeperStar.transform.position;

		visibles [0] = treasureStar.activeInHierarchy;
		visibles [1] = bossStar.activeInHierarchy;
		visibles [2] = doorKeeperStar.activeInHierarchy;

		// The treasure star's x scale is the only scale passed for all three stars.
		bossTowerMapRewardDialog.SetStar (vo.star, stars, visibles, treasureStar.transform.localScale.x);

		int orderId = GDSProxy.Instance.GetBossTowerOrderId (1, vo.floorId);
		bossTowerMapRewardDialog.SetTitleText (orderId);

		bossTowerMapRewardDialog.SetEnduranceLimitIncrease(vo.maxEnduranceAdd);

		// Broadcasts the cleared floor, its stars, the next id and the unlocked floor ids.
		TowerMapUpdateDoorVO updateVo = new TowerMapUpdateDoorVO ();
		updateVo.floorId = vo.floorId;
		updateVo.star = vo.star;
		updateVo.currentId = vo.next;
		updateVo.unlockFloorIds = vo.unlock;
		ApplicationFacade.Instance.SendNotification ("tower_map_update_door", updateVo);
	}

    /// <summary>
    /// Origin is top-left with y growing negative downwards. Example: a 1136x640 screen, Background
    /// scale (400, 60), 8 columns and 6 rows gives strip scale 2.45, widthMax 980 and heightMax
    /// 403. Fits are 1.2 by width and 0.638 by height, so the scale is 0.638, and the map sits at
    /// x≈234.7, y≈-90.
    /// </summary>
    public void AdjustUI(int row, int column)
    {
        Vector3 infoRootScale = infoRoot.Find("Background").localScale;
        // First fits the info strip to the full usable width, so its scaled height can be taken
        // out of the space left for the map.
        float scaleX = (UIRoot.screenWidth - paddingRight) / infoRootScale.x;
        infoRoot.localScale = new Vector3(scaleX, scaleX, scaleX);
        Vector3 infoRootPos = infoRoot.localPosition;
        infoRootPos.y = -UIRoot.screenHeight + paddingBottom;
        infoRootPos.x = (UIRoot.screenWidth - paddingRight) / 2;
        infoRoot.localPosition = infoRootPos;


        float widthMax = UIRoot.screenWidth - paddingRight;
        float heightMax = UIRoot.screenHeight - paddingTop - paddingBottom - infoRootScale.y * scaleX;

        // Each cell is 100 units wide before scaling; the smaller of the width and height fits
        // keeps the whole grid on screen.
        float scaleWidth = (widthMax - margin) / (column * 100);
        float scaleHeight = (heightMax - margin) / (row * 100);

        float scale = Mathf.Min(scaleWidth, scaleHeight);
        map.transform.localScale = new Vector3(scale, scale, scale);

        // x is the map's left edge and y its top edge, chosen so the grid is centred in the
        // available area.
        float x = widthMax / 2 - scale * column * 100 / 2;
        float y = -paddingTop - heightMax / 2 + scale * row * 100 / 2;
        map.transform.localPosition = new Vector3(x, y, 0);

        // Rescales the strip to the map's final width. heightMax still uses the strip height from
        // the first scale.
        scaleX = (scale * column * 100) / infoRootScale.x;
        infoRoot.localScale = new Vector3(scaleX, scaleX, scaleX);

        Transform left = transform.Find("Background/Left");
        left.localPosition = new Vector3(x, 0, 0);
        Transform right = transform.Find("Background/Right");
        right.localPosition = new Vector3(x + scale * column * 100, 0, 0);
        Transform top = transform.Find("Background/Top");
        top.localPosition = new Vector3(0, y, 0);

 		// Each fade fills from the map edge to the screen edge: left spans 0..x, right spans from
 		// the map's right edge to the screen width, and top uses the distance above the map.
 		left.Find ("Fade").localScale = new Vector3 (x, UIRoot.screenHeight, 0);
 		right.Find ("Fade").localScale = new Vector3 (UIRoot.screenWidth - right.localPosition.x, UIRoot.screenHeight, 0);
 		top.Find ("Fade").localScale = new Vector3 (Mathf.Abs(top.localPosition.y), UIRoot.screenWidth, 0);
    }

    public void InitResources()
    {
        // Loads the OTA texture into the atlas; ReleaseResources reverts it, so the two calls are
        // paired.
        ViewMainAtlas.SetOTATexture("OTABossTower_1", "4", AssetPoolId.DEFAULT, null);
    }

    public void ReleaseResources()
    {
        ViewMainAtlas.RevertOTATexture();
    }
}
