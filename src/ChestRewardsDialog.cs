/*
 * Shows a chest's icon and name, then lists its rewards as stacked rows under the scroll parent.
 * Start wires the OK button, and callers fill the dialog through SetContent. Clicking OK runs the
 * optional onOKClick callback and then hides the dialog.
 */
using UnityEngine;

public class ChestRewardsDialog : MonoBehaviour
{
    public delegate void OKClickDelegate();
    public OKClickDelegate onOKClick;

    public ChestRewardsItem ChestRewardsItemPrefab;
    public Transform scrollParent;
    public UILabel NameLabel;
    public OTA_UITexture OTAIconTex;
    public EXT_UITexture IconTex;

    public GameObject OKBtn;
    

    void Awake()
    {

    }

	void Start ()
    {
        // Assigning rather than adding replaces any earlier click handler on the button.
        UIEventListener.Get(OKBtn).onClick = OnOKClicked;
	}

    public void SetContent(int chestId, RewardBaseVO[] itemVOs)
    {
        string itemName = string.Empty;
        string itemDesc = string.Empty;
        string pngPath = string.Empty;
        // The name, description and icon path are filled in through the ref arguments.
        ResourcePathConfig.ItemPathConfig(1, chestId, ref itemName, ref itemDesc, ref pngPath);
        // Which icon component shows the image depends on whether the chest id is an OTA item.
        if (ResourcePathConfig.IsOTAItem(chestId))
        {
            OTAIconTex.SetMiscRes(pngPath);
        }
        else
        {
            this.IconTex.setTexturePath(pngPath);
        }		
		NameLabel.text = itemName;

        SetScrollContents(itemVOs);
    }

    //获得的物品
    private void SetScrollContents(RewardBaseVO[] itemVOs)
    {
        // The index stays at 0 because DestroyImmediate detaches the child at once, so childCount
        // shrinks until the loop ends.
        for (int i = 0; i < scrollParent.childCount; )
        {
            UnityEngine.GameObject.DestroyImmediate(scrollParent.GetChild(i).gameObject);
        }
        int step = 0;
        foreach (var itemVo in itemVOs)
        {
            if (ChestRewardsItemPrefab != null)
            {
                ChestRewardsItem ChestRewardsItem = Instantiate(ChestRewardsItemPrefab) as ChestRewardsItem;
                ChestRewardsItem.transform.parent = scrollParent;
                // Each row sits 80 units below the one before it, starting at the prefab's
                // position. For example, the third row (step 2) is 160 units lower.
                ChestRewardsItem.transform.localPosition = ChestRewardsItemPrefab.transform.localPosition + new Vector3(0, -step * 80, 0);
                ChestRewardsItem.transform.localScale = new Vector3(1f, 1f, 1f);
                ChestRewardsItem.gameObject.SetActive(true);
                ChestRewardsItem.SetContent(itemVo);

                step++;
            }
        }
        scrollParent.localPosition = Vector3.zero;
    }    

    public void OnOKClicked(GameObject go)
    {
        if(onOKClick != null)
        {
            onOKClick.Invoke();
        }

        // The dialog hides itself even when no callback is set.
        this.gameObject.SetActive(false);
    }
}
