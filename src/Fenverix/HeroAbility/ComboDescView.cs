using UnityEngine;

namespace Fenverix.HeroAbility
{
	/** Short description of a combo (hero ability): icon, name and effect of the combo skill. */
	public class ComboDescView : MonoBehaviour
	{
		public OTA_UITexture comboIcon;
		public UILabel comboName;
		public UILabel comboDesc;

		public void SetContent(int cid)
		{
			if (cid <= 0)
			{
				return;
			}
			if (comboIcon != null)
			{
				comboIcon.gameObject.SetActive(comboIcon.TrySetComboIcon(cid.ToString()));
			}
			if (comboName != null)
			{
				comboName.text = DataStr.getString("skill.name." + cid);
			}
			if (comboDesc != null)
			{
				comboDesc.text = DataStr.getString("skill.effect." + cid);
			}
		}
	}
}
