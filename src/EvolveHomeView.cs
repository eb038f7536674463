/*
 * Hub panel for enhance, evolve and sell. It gives each entry its action name, passes its own
 * action handler on to all three, and loads or unloads three advertising backgrounds.
 */
using UnityEngine;
using PrivetorLab.Core;

[AddComponentMenu("CardGame/Evolve/EvolveHomeView")]
public class EvolveHomeView : UIPanel {
	public IActionHandler actionHandler;
	public EvolveEnterItem item_enhance;
	public EvolveEnterItem item_evolve;
	public EvolveEnterItem item_sell;
	
	public UITexture bg1;
	public UITexture bg2;
	public UITexture bg3;
		
	void Start () {
		// Set in Start, so a click before Start sends whatever buttonAction already held.
		item_enhance.buttonAction = "action_enter_enhance";
		item_evolve.buttonAction = "action_enter_evolve";
		item_sell.buttonAction   = "action_enter_sell";
	}
	
	/// <summary>
	/// Loads the three ad textures. Pair each call with DoDisable, which releases them.
	/// </summary>
	public void DoEnable () {
		TextureHelper.SetTexture(bg1, TextureManager.Instance.GetUpgradeAd("enhance"), false);
		TextureHelper.SetTexture(bg2, TextureManager.Instance.GetUpgradeAd("evolve"), false);
		TextureHelper.SetTexture(bg3, TextureManager.Instance.GetUpgradeAd("sell"), false);
		
		// The pivot is set after the texture is assigned, which keeps each image anchored at its
		// top-left corner.
		bg1.pivot = UIWidget.Pivot.TopLeft;
		bg2.pivot = UIWidget.Pivot.TopLeft;
		bg3.pivot = UIWidget.Pivot.TopLeft;
	}
	
	public void DoDisable () {
		TextureHelper.UnloadTexture(bg1);
		TextureHelper.UnloadTexture(bg2);
		TextureHelper.UnloadTexture(bg3);
	}
	
	public void setData(PlayerInfo info) {
		// Only copies this panel's handler onto the three entries, so actionHandler must be
		// assigned before calling.
		item_enhance.actionHandler = this.actionHandler;
		item_evolve.actionHandler  = this.actionHandler;
		item_sell.actionHandler    = this.actionHandler;
	}
}
