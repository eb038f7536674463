/*
 * Writes the resist and suppress values of two EquipmentSacrifyData objects into labels: the first
 * argument fills the mOld labels and the second fills the mNext labels.
 */
using UnityEngine;

public class EquipmentSacrifyAttriChanged : MonoBehaviour {
	//0当前(新) 1新（洗练后）
	public UILabel mOldResistanceValue;
	public UILabel mNextResistanceValue;
	public UILabel mOldRestrictValue;
	public UILabel mNextRestrictValue;
	public void SetContent(EquipmentSacrifyData oldValue,EquipmentSacrifyData nextValue){
		mOldResistanceValue.text = oldValue.vo.resist.ToString ();
		mOldRestrictValue.text = oldValue.vo.suppress.ToString ();
		mNextResistanceValue.text = nextValue.vo.resist.ToString ();
		mNextRestrictValue.text = nextValue.vo.suppress.ToString ();
	}
}
