/*
 * Lights the first sacrifyLv torch sprites and darkens the rest. Example: level 2 with five
 * sprites lights indices 0 and 1. Zero or less lights none, and a level above the count lights
 * all.
 */
using UnityEngine;

public class EquipmentTorches : MonoBehaviour {
    private const string TORCH_LIGHT = "fireIcon";
    private const string TORCH_DARK = "fireShadow_Icon";
    public UISprite[] mTorches;
		public EquipmentTorches(){}
		public void SetTorches(int sacrifyLv){
        for (int i = 0 ; i < mTorches.Length; i++)
        {
            if (sacrifyLv >= i + 1)
            {
                mTorches[i].spriteName = TORCH_LIGHT;
            }
            else
            {
                mTorches[i].spriteName = TORCH_DARK;
            }
        }
    }
}
