/*
 * Runs a two-step tutorial for guild-battle classes. Enabling the dialog shows the versus diagram.
 * OnNextStep swaps to the class picker, and a class click hides the dialog and broadcasts the
 * choice. The screen mask stays on while the dialog is enabled.
 */
using UnityEngine;

public class GVGBattleFTEDialog : MonoBehaviour 
{
    public OTA_UITexture classSelectImage;
    public UILabel classVSIntro;
    public UILabel classSelectIntro;
    public UILabel classSelectTip;
    public GameObject nextButton;
    public GameObject panelClass;

    public MainClassItem[] classList;

    public OTA_UITexture[] classBigImages;
    public OTA_UITexture[] classVsImages;

    public GameObject classVSNode;

    public Color[] arrowColors;

    void Start() 
    {
        for (int i = 0; i < classBigImages.Length; i++)
        {
            // The sprite lookup is indexed from 1, so slot 0 gets class 1. classVsImages and
            // arrowColors must be at least as long as classBigImages.
            classBigImages[i].SetMiscRes(ClassesMediator.GetBigClassSpriteName(i + 1), true, AssetPoolId.GVG_OTHERS, true);
            classVsImages[i].SetMiscRes("guild_class_arrow", true, AssetPoolId.GVG_OTHERS, true);
            classVsImages[i].texture.color = arrowColors[i];
        }
        classSelectImage.SetMiscRes("guild_class_selected", false, AssetPoolId.GVG_OTHERS, true);
    }

    void OnEnable() 
    {
        MainContainer.ShowScreenMask();
        classVSNode.SetActive(true);
        panelClass.SetActive(false);
        nextButton.SetActive(true);
        classSelectImage.gameObject.SetActive(false);
        classSelectTip.gameObject.SetActive(false);
        classSelectIntro.gameObject.SetActive(false);

        classVSIntro.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false);
    }

    void OnNextStep() 
    {
        nextButton.SetActive(false);
        panelClass.SetActive(true);
        classVSNode.SetActive(false);

        classSelectTip.gameObject.SetActive(true);
        classSelectIntro.gameObject.SetActive(true);
        classSelectImage.gameObject.SetActive(true);

        classVSIntro.gameObject.SetActive(false);

        int i = 0;
        foreach (var c in classList)
        {
            // Items get zero-based class indices in array order, and the same index comes back as
            // cls in OnClassClick.
            c.clickAction = OnClassClick;
            c.SetClass(i++);
        }
    }

    void OnClassClick(int cls) 
    {
        // Hiding the dialog first runs OnDisable, which lifts the screen mask before the
        // notification goes out.
        gameObject.SetActive(false);
        // send
        ApplicationFacade.Instance.SendNotification("fte_gvg_battle_selectclass", cls);
    }
}
