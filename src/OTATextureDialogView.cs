/*
 * Displays a dialog texture. SetContent clears the current material and requests the named ad
 * texture. Update falls back to SetMiscRes with the same name on every frame in which a material
 * exists without a main texture. The close button calls closeHandler.
 */
using System;
using UnityEngine;

public class OTATextureDialogView : MonoBehaviour
{
    public Action closeHandler;
    public GameObject closeObj;
    public OTA_UITexture adTexture;
    public String AdPicName;

    // Use this for initialization
    void Start()
    {
        closeObj.GetComponent<UIEventListener>().onClick = onClose;
    }

    public void SetContent(OTATextureDialogVO vo)
    {
        this.adTexture.texture.material = null;
        this.AdPicName = vo.textureName;
        this.adTexture.SetInterstitialAdsRes(vo.textureName, onLoadComplete);
    }

    public void Update()
    {
        if (this.adTexture.texture.material != null && this.adTexture.texture.material.mainTexture == null)
        {
            this.adTexture.SetMiscRes(AdPicName);
        }
    }

    protected void onClose(GameObject obj)
    {
        if (closeHandler != null)
            closeHandler();
    }

    private void onLoadComplete(Texture texture)
    {
    }
}
