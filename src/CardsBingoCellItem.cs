/*
 * Displays one bingo cell: its card icon and evolve level from GDSProxy data, an enabled marker,
 * and an icon tinted white when done and gray otherwise. SetStatus writes the status back into
 * CellData before refreshing. TimeUp disables the collider and drops enabled cells to status 0.
 * OnClick forwards to OnCellClick listeners.
 */
using System;
using UnityEngine;



public class CardsBingoCellItem : MonoBehaviour {

	/// <summary>
	/// On the cell click.
	/// </summary>
 	public event Action<CardsBingoCellItem> OnCellClick;
	/// 在panel层中的索引
	public int Index{
		get;set;
	}

	/// 显示的图片索引
	public CardsBingoVO.CardsBingoCellVO CellData
	{
		get;private set;
	}

	[SerializeField]
	private OTA_UITexture ota_icon;
	[SerializeField]
	private GameObject go_enableStatus;
	[SerializeField]
	private UILabel lab_level;

	/// <summary>
	/// Sets the content.
	/// </summary>
	/// <param name="cellVO">Cell V.</param>
	public void SetContent(CardsBingoVO.CardsBingoCellVO cellVO)
	{
		CellData = cellVO;

		string cardId = cellVO.id.ToString();
		int version = GDSProxy.Instance.GetOTAResVersion(cardId.ToString(),"0");

 		ota_icon.SetCardRes(cardId, Card.CardSizeT.SIZE_126_126, version);

		SetStatus(CellData.status);

		int level = 1;
		level = GDSProxy.Instance.gds_GetCard(cellVO.id).evolveLevel;
		lab_level.text = "T" + level;
	}

	/// <summary>
	/// Sets the status.
	/// </summary>
	/// <param name="status">Status.</param>
	public void SetStatus(int status)
	{
		CellData.status = status;
		go_enableStatus.SetActive(CellData.IsEnable());
		ota_icon.GetComponent<UITexture>().color = CellData.IsDone()? Color.white: Color.gray;
	}

	/// <summary>
	///  时间到回调
	/// </summary>
	public void TimeUp()
	{
		// The collider is switched off first, so the cell stops receiving clicks through it.
		GetComponent<BoxCollider>().enabled = false;

		if (CellData.IsEnable())
		{
			SetStatus(0);
		}
	}

	private void OnClick()
	{
		if (OnCellClick != null)
		{
			OnCellClick(this);
		}
	}
}
