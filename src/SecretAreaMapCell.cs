/*
 * Clickable map cell that plays the tap sound and reports AC_MAP_CLICK_CELL with its mapIndex to
 * actionHandler. The listener is attached in Start.
 */
using UnityEngine;

public class SecretAreaMapCell : MonoBehaviour
{
    public PrivetorLab.Core.IActionHandler actionHandler;
    public int mapIndex;

    private void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnCellClick;
    }
    private void OnCellClick(GameObject go)
    {
        SoundHelper.PlaySFX("UI/Button/Tap");

        actionHandler.handleAction(SecretAreaConstants.AC_MAP_CLICK_CELL, mapIndex, this);
    }
}
