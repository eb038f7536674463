/*
 * Shows an arena's entry requirements as a vertical stack of labels inside a draggable panel,
 * followed by the arena's description. A caller first passes the arena data to setContent and then
 * calls show, which activates the panel, raises the screen mask and builds the labels through
 * initReq; onCloseClick hides both again. Each requirement whose locked flag is set blinks through
 * DoTwinking, and checkMeetsRequirement uses the same flag to report whether an arena can be
 * entered.
 */
using PrideRo;
using System.Collections.Generic;
using UnityEngine;

public class ArenaDetail : MonoBehaviour
{
	public UnityEngine.GameObject dragPanelContent;
	public UILabel arenaReqLabelPrefab;
	public UIDraggablePanel panel;
	public UILabel title;
	/// <summary>
	/// Arena set by setContent and read by initReq, so setContent must run before show.
	/// </summary>
	SmallArenaVO vo;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Makes an object blink by ping-ponging its alpha between 0 and 1 every half second while
	/// enabled. The tween is added and configured only the first time and reused after that;
	/// disabling it stops the tween and, on a label, restores full opacity so it is not left half
	/// faded.
	/// </summary>
	public static void DoTwinking(GameObject go, bool bEnable)
	{
		TweenAlpha ta = go.GetComponent<TweenAlpha>();
		if (ta == null)
		{
			ta = go.AddComponent<TweenAlpha>();
			ta.from = 0.0f;
			ta.to = 1.0f;
			ta.style = UITweener.Style.PingPong;
			ta.duration = 0.5f;
		}
		ta.enabled = bEnable;
		if (bEnable)
		{
			// Restarting from the beginning keeps a reused tween from resuming mid-fade.
			ta.ResetToBegin();
			ta.Play(true);
		}
		else
		{
			UILabel l = go.GetComponent<UILabel>();
			if (l != null)
			{
				l.alpha = 1.0f;
			}
		}
	}

	public void show()
	{
		gameObject.SetActive(true);
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
		initReq();
	}

	/// <summary>
	/// An arena passes only when none of its requirements is locked, so an empty limit list passes.
	/// </summary>
	public static bool checkMeetsRequirement(SmallArenaVO vo)
	{
		for (int i = 0; i < vo.limit.Length; i++)
		{
			ArenaReqVO req = vo.limit[i];
			if (req.locked)
			{
				return false;
			}
		}
		return true;
	}

	public void onCloseClick()
	{
		gameObject.SetActive(false);
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}

	public void setContent(SmallArenaVO vo)
	{
		this.vo = vo;
	}

	public void initReq()
	{
		title.text = DataStr.getString("arena.details.title", vo.name);
		// Old labels are removed first so that repeated show calls do not stack duplicates.
		Utils.clearAllChild(dragPanelContent.transform);
		UILabel preUI = null;
		for (int i = 0; i < vo.limit.Length; i++)
		{
			ArenaReqVO req = vo.limit[i];
			string strDsKey = null;
			// Most message keys take the min and max bounds as their two format arguments.
			int pk1 = req.min;
			int pk2 = req.max;

			// Each known requirement type picks a localized message key. Clan and Gender build the
			// key from their first parameter and are skipped when there is none; an unknown type
			// leaves the key null and produces no label.
			if (req.type == "Clan")
			{
				if (req.parameters != null && req.parameters.Length > 0)
				{
					strDsKey = "ga.restriction.card." + req.parameters[0];
				}
			}
			else
			if (req.type == "Gender")
			{
				if (req.parameters != null && req.parameters.Length > 0)
				{
					strDsKey = "ga.restriction.gender." + req.parameters[0];
				}
			}
			else
			if (req.type == "Level")
			{
				strDsKey = "Arena.req.level";
			}
			else
			if (req.type == "Cost")
			{
				strDsKey = "Arena.req.cost";
			}
			else
			if (req.type == "Star")
			{
				strDsKey = "Arena.req.star";
			}
			else
			if (req.type == "CardRarity")
			{
				// Equal bounds, e.g. min 3 and max 3, use the single-rarity message instead of the
				// range message.
				if (req.max == req.min)
				{
					strDsKey = "Arena.req.rarity";
					pk1 = req.min;
				}
				else
				{
					strDsKey = "Arena.req.rarityrange";
				}
			}
			else
			if (req.type == "Deck")
			{
				strDsKey = "arena.req.deckstrength";
			}
			else
			if (req.type == "CustomBossAllowed")
			{
				strDsKey = "arena.req.cards";
			}
			else
			if (req.type == "CustomBossNotAllowed")
			{
				strDsKey = "arena.req.exclude.card";
			}
			if (!string.IsNullOrEmpty(strDsKey))
			{
				UILabel reqUI = Instantiate(arenaReqLabelPrefab) as UILabel;

				// These types format with the numeric bounds. The rest format with a comma-joined
				// list of their parameters, and boss card ids are first turned into localized card
				// names.
				if (req.type == "Clan" ||
					req.type == "Level" ||
					req.type == "Cost" ||
					req.type == "Star" ||
					req.type == "CardRarity" ||
					req.type == "Gender")
				{
					Utils.SetLabel(reqUI, DataStr.getString(strDsKey, pk1, pk2));
				}
				else
				{
					string strKey = string.Empty;
					if (req.parameters != null)
					{
						foreach (string p1 in req.parameters)
						{
							if (req.type == "CustomBossAllowed" || req.type == "CustomBossNotAllowed")
							{
								string strTemp = "card.name." + p1;
								strKey += DataStr.getString(strTemp) + ",";
							}
							else
							{
								strKey += p1 + ",";
							}
						}
						if (!string.IsNullOrEmpty(strKey))
						{
							// Drops the trailing comma, so "A,B," becomes "A,B".
							strKey = strKey.Remove(strKey.Length - 1);
						}
					}

					Utils.SetLabel(reqUI, DataStr.getString(strDsKey, strKey));
				}

				reqUI.alpha = 1;
				reqUI.transform.parent = dragPanelContent.transform;
				reqUI.transform.localScale = new Vector3(26f, 26f, 1f);
				if (preUI == null)
				{
					reqUI.transform.localPosition = new Vector3(0, 0, 0);
				}
				else
				{
					// Stacks downward: the new y is the previous label's y minus its rendered
					// height, which is its widget bounds height times its scale. For example, a
					// label at y 0 with height 1 and scale 26 puts the next one at y -26.
					float pos = preUI.gameObject.transform.localPosition.y - (NGUIMath.CalculateRelativeWidgetBounds(preUI.gameObject.transform).size.y * preUI.gameObject.transform.localScale.y);
					reqUI.gameObject.transform.localPosition = new Vector3(0, pos, 0);
				}

				// Locked requirements blink so that unmet ones stand out.
				ArenaDetail.DoTwinking(reqUI.gameObject, req.locked);

				preUI = reqUI;

			}
		}
		// The description always comes last. It sits at the top if no requirement produced a
		// label; otherwise it goes 30 units further below the previous label than the requirement
		// labels are spaced.
		UILabel descUI = Instantiate(arenaReqLabelPrefab) as UILabel;
		Utils.SetLabel(descUI, vo.desc);
		descUI.alpha = 1;
		descUI.transform.parent = dragPanelContent.transform;
		descUI.transform.localScale = new Vector3(26f, 26f, 1f);
		if (preUI == null)
		{
			descUI.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			float pos = preUI.gameObject.transform.localPosition.y - (NGUIMath.CalculateRelativeWidgetBounds(preUI.gameObject.transform).size.y * preUI.gameObject.transform.localScale.y);
			descUI.gameObject.transform.localPosition = new Vector3(0, pos - 30, 0);
		}
	}
}
