/*
 * Runs the release dialog for one world boss, with one checkbox each for guild release and world
 * release. `SetContent` reads the boss's release flags into the checkboxes, and `OnClickRelease`
 * sends a release request to `WorldBossProxy` only when a checkbox was changed.
 */
using UnityEngine;

public class WorldBossRelease : MonoBehaviour
{
    public UICheckbox checkboxGuild;
    public UICheckbox checkboxWorld;

    public UILabel labelGuild;
    public UILabel labelWorld;

    private WorldBossItemVO data;
    /// <summary>
    /// Checkbox states as loaded. They are compared on click to tell whether the player changed
    /// anything.
    /// </summary>
    private bool isGuild;
    private bool isWorld;

    public void SetContent(WorldBossItemVO vo)
    {
        this.data = vo;
        // For each release flag: 1 means already released, so the box is checked and locked. 0
        // means it can be released, so it is unchecked and editable. -1 leaves the box unchecked,
        // locked and greyed.
        this.checkboxGuild.isChecked = this.isGuild = (vo.guildRelease == 1);
        this.checkboxWorld.isChecked = this.isWorld = (vo.worldRelease == 1);
        this.checkboxGuild.enabled = (vo.guildRelease == 0);
        this.checkboxWorld.enabled = (vo.worldRelease == 0);

        this.labelGuild.color = (vo.guildRelease == -1) ? Color.grey : Color.white;
        this.labelWorld.color = (vo.worldRelease == -1) ? Color.grey : Color.white;
    }

    private void OnClickRelease(GameObject go)
    {
        if (this.isGuild != this.checkboxGuild.isChecked || this.isWorld != this.checkboxWorld.isChecked)
        {
            var proxy = ApplicationFacade.Instance.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
            proxy.Release(this.data.battleId, this.checkboxGuild.isChecked, this.checkboxWorld.isChecked);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OnClickClose(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
