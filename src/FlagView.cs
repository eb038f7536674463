/*
 * Awake wires the four buttons: previous and next go through ShowFlag, which keeps flagId in
 * range, and save and close hand off to actionHandler, which must be set before any click.
 */
using UnityEngine;
using PrivetorLab.Core;

/**
 * The flag screen (MainContainer.flagObj): the flag shown ("flag_<id>"), the previous and next flags, save
 * and close.
 */
public class FlagView : MonoBehaviour
{
	public const string AC_SAVE = "ac_flag_save";
	public const string AC_CLOSE = "ac_flag_close";

	/** the flags are numbered 1 to flagCount */
	public int flagCount = 20;

	public OTA_UITexture flag;
	public UILabel flagLabel;
	public GameObject prevButton;
	public GameObject nextButton;
	public GameObject saveButton;
	public GameObject closeButton;

	public IActionHandler actionHandler;

	private int flagId;

	public int FlagId
	{
		get { return flagId; }
	}

	void Awake()
	{
		// Both steps wrap around: previous from 1 goes to flagCount, and next from flagCount goes
		// back to 1.
		UIEventListener.Get(prevButton).onClick = go => ShowFlag(flagId > 1 ? flagId - 1 : flagCount);
		UIEventListener.Get(nextButton).onClick = go => ShowFlag(flagId < flagCount ? flagId + 1 : 1);
		UIEventListener.Get(saveButton).onClick = go => actionHandler.handleAction(AC_SAVE, flagId, this);
		UIEventListener.Get(closeButton).onClick = go => actionHandler.handleAction(AC_CLOSE, null, this);
	}

	public void ShowFlag(int id)
	{
		// An out-of-range id is clamped, so 0 shows flag 1 and 25 shows flag 20 with the default
		// count.
		flagId = Mathf.Clamp(id, 1, flagCount);
		flag.SetMiscRes("flag_" + flagId, false, AssetPoolId.FLAG);
		flagLabel.text = flagId + " / " + flagCount;
	}
}
