/*
 * Describes a confirmation for using an item: description, item id, cost, usability, callback and
 * item type, plus constants naming fixed item ids. The two constructors differ only in that the
 * second also sets buttonText.
 */
using Fabric;

public class UseItemConfirmationVO
{

    public enum UseItemType { 

        NormalType=0,
        PlayInfoType =1,		//精力药水和斗志药水
    }
    /// <summary>
    /// Compile-time constants are inlined into the code that uses them, so changing a value needs
    /// callers rebuilt.
    /// </summary>
    public const int apItemID = 2;
    public const int bpItemID = 1;
    public const int napItemID = 34;
    public const int nbpItemID = 33;
    public const int arenaTicketID = 3;
    public const int gachaTicketID = 4;
    public const int nameItemID = 5;
    public const int streak_1day_ItemId = 9;
    public const int miniGameToken = 12;
    public const int crestItemID = 14;
    public const int pointResetItemID = 17;
    public const int enduranceItemID = 10038;
    public const int equipmentCommonMaterialId = 10080;
    public const int equipmentRareMaterialId = 10081;
    public const int gvgMaterialId = 10098;
    /// <summary>
    /// Unlike the constants above, this is a mutable static array whose contents can change at
    /// runtime.
    /// </summary>
    public static int[] foilMarkItemsID = new int[]{1, 2, 3, 4, 5, 6, 7};

    public string description;
	public int itemID =-1;
	public ConfirmationVO.ConfirmCallback confirmCallBack;
	public int costCount;
	public bool bItemCanUse;
    public string buttonText;
    public string contentText;
	public bool bForceConfirm;
	public bool bForceConfirm_fixed;	//地图界面和而层
	public bool ignoreHave;		//是否忽略拥有数量 考古增加体力

    public UseItemType itemType;

	/// <summary>
	/// Leaves buttonText, contentText and the force and ignore flags at their defaults; the
	/// callback defaults to null and the type to NormalType.
	/// </summary>
	public UseItemConfirmationVO (string description, int itemID, int costCount, bool bItemCanUse, ConfirmationVO.ConfirmCallback callBack = null, UseItemType tp = UseItemType.NormalType)
	{
		this.description = description;
		confirmCallBack = callBack;
		this.itemID = itemID;
		this.costCount = costCount;
		this.bItemCanUse = bItemCanUse;
		this.itemType = tp;
	}

    /// <summary>
    /// btnText comes before the optional callback, so positional calls must pass it in that place.
    /// </summary>
    public UseItemConfirmationVO(string description, int itemID, int costCount, bool bItemCanUse, string btnText,ConfirmationVO.ConfirmCallback callBack = null, UseItemType tp = UseItemType.NormalType)
    {
        this.description = description;
        confirmCallBack = callBack;
        this.itemID = itemID;
        this.costCount = costCount;
        this.bItemCanUse = bItemCanUse;
        this.itemType = tp;
        this.buttonText = btnText;
    }

}
