/*
 * Shows a banner with a skill's localized name and effect, looked up by skill id. Awake caches the
 * resize helper and doubles every clip's speed on the tape animation. OnDisable squashes the
 * tape's y scale to 0, so a later ShowSkill always starts collapsed before rewinding and replaying
 * the animation.
 */
using UnityEngine;

public class ArmySkill : MonoBehaviour
{
	public UILabel lb_name;
	public UILabel lb_effect;

	public UISlicedSprite go_blackTape;
	public Animation ani_blackTape;

	public PlayerFightingPanelView fightingView;

	private ResizeUtil blackTapeResize;

	private void Awake()
	{
		if (go_blackTape != null)
		{
			blackTapeResize = go_blackTape.GetComponent<ResizeUtil>();
		}

		foreach (AnimationState state in ani_blackTape)
		{
			state.speed = 2;
		}
	}

	private void OnDisable()
	{
		Transform tmpT = ani_blackTape.transform;
		tmpT.localScale = new Vector3(1, 0, 1);
	}

	public void ShowSkill(PkSkill skill, string actor = "self", bool bCombo= false)
	{
		string name = DataStr.getString("skill.name." + skill.skill);
		string effect = DataStr.getString("skill.effect." + skill.skill);
		// Combo mode sets only the raw effect text, without the name label or the wrapping format
		// strings.
		if (bCombo)
		{
			PrideRo.Utils.SetLabel(lb_effect, effect);

		}
		else
		{
			PrideRo.Utils.SetLabel(lb_name, DataStr.getString("fight.skill.name", name));
			PrideRo.Utils.SetLabel(lb_effect, DataStr.getString("fight.skill.effect", effect));
		}


		if (go_blackTape != null && blackTapeResize != null)
		{
			blackTapeResize.Resize();
		}

		ani_blackTape.Rewind();
		ani_blackTape.Play();
	}

	public void OnShowOver()
	{
	}


}
