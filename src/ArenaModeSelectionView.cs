/*
 * Front screen where the player picks the normal arena or the tournament. Awake adds a header
 * instance, and OnEnable refreshes the header and both images each time the screen is shown. Each
 * pick plays a tap sound and sends SIDE_BAR_CLICK with the chosen target.
 */
using UnityEngine;

public class ArenaModeSelectionView : MonoBehaviour
{
    public ArenaTopInfo headerInfoPrefab;
    private ArenaTopInfo headerInfo;

    public EXT_UITexture arenaImage;
    public EXT_UITexture tournamentImage;
    public GameObject tournamentBtn;
    public GameObject arenaBtn;

    void Awake()
    {
        // The header is created once per view and placed at z -1 relative to the view.
        headerInfo = PrideRo.Utils.AddChild<ArenaTopInfo>(transform, headerInfoPrefab, false);
        headerInfo.transform.localPosition = new Vector3(0, 0, -1);
    }

    void OnEnable()
    {
        // Arena-mode header with the ticket node hidden.
        headerInfo.SetContent(true, false);
        arenaImage.setTexturePath("Tournament/normalarena",false);
        tournamentImage.setTexturePath("Tournament/tournament",false);
    }

    void OnSelectArena()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        ApplicationFacade.Instance.SendNotification(Trigger.SIDE_BAR_CLICK, Trigger.MODULE_PVP);
    }

    void OnSelectTournament()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        ApplicationFacade.Instance.SendNotification(Trigger.SIDE_BAR_CLICK, "get_tournament_list");
    }
}
