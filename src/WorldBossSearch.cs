/*
 * Runs the world boss search dialog: a boss preview cell and a number keyboard whose confirmed
 * value is sent to `WorldBossProxy.Search`. The mediator opens it empty and fills the preview when
 * a search result arrives.
 */
using UnityEngine;

public class WorldBossSearch : MonoBehaviour
{
    public WorldBossItem worldBossItem;
    public Transform numberKeyboardRoot;
    public NumberKeyboard numberKeyboardPrefab;

    private NumberKeyboard numberKeyboard;

    public void SetContent(WorldBossItemVO vo)
    {
        // The preview uses the `WorldReleased` tab layout. It receives null when the dialog first
        // opens.
        this.worldBossItem.SetContent(WorldBossTab.WorldReleased, vo);

        // The keyboard is created only once and reused. Hooking `onConfirm` inside this check
        // keeps repeated openings from adding the handler again.
        if (this.numberKeyboard == null)
        {
            this.numberKeyboard = Instantiate(this.numberKeyboardPrefab) as NumberKeyboard;
            this.numberKeyboard.transform.parent = this.numberKeyboardRoot;
            this.numberKeyboard.transform.localPosition = Vector3.zero;
            this.numberKeyboard.transform.localRotation = Quaternion.identity;
            this.numberKeyboard.transform.localScale = Vector3.one;
            this.numberKeyboard.onConfirm += OnNumberKeyboardConfirm;
            this.numberKeyboard.defaultLocalizationKey = "worldBoss.Information.password";
        }
        // The keyboard is set up again on every opening.
        this.numberKeyboard.SetContent(int.MaxValue);
    }

    private void OnNumberKeyboardConfirm(int value)
    {
        var proxy = ApplicationFacade.Instance.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
        proxy.Search(value);
    }

    private void OnClickClose(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
