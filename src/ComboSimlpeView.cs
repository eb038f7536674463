/*
 * Shows the combo icon for a positive id, hiding it otherwise or when setting fails.
 */
using UnityEngine;

public class ComboSimlpeView : MonoBehaviour, IContentById
{
    [SerializeField]
    private OTA_UITexture ota_icon;

    public void SetContent(int id)
    {
        var result = id>0 ? ota_icon.TrySetComboIcon(id.ToString()) : false;
        ota_icon.gameObject.SetActive(result);
    }
}
