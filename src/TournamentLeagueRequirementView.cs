/*
 * Dialog that lists a league's entry requirements. ShowDialog activates itself, has GDSProxy
 * append the strings for each requirement, fills a reused label pool from a hidden template, and
 * then lays out the table again and resets the scroll. When showMask is set, enabling and
 * disabling also toggle the screen mask.
 */
using System.Collections.Generic;
using PrideRo;
using UnityEngine;

public class TournamentLeagueRequirementView : MonoBehaviour
{
    public UILabel labelTitle;
    public UILabel labelDesc;
    public UILabel labelRequirementTemplate;
    public UITable tableRequirement;
    public UIDraggablePanel dragPanel;
    public bool showMask = true;

    private List<UILabel> labelRequirementList = new List<UILabel>();

    private void Awake()
    {
        labelRequirementTemplate.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (showMask)
        {
            MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
        }
    }

    private void OnDisable()
    {
        if (showMask)
        {
            MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        }
    }

    public void SetTitle(string title)
    {
        if (labelTitle != null)
        {
            labelTitle.text = title;
        }
    }

    /// <summary>
    /// The requirements array is iterated directly, so it must not be null; desc may be null and is
    /// written as given.
    /// </summary>
    public void ShowDialog(TournamentLeagueRequirement[] requirements, string desc = null)
    {
        gameObject.SetActive(true);

        if (labelDesc != null)
        {
            labelDesc.text = desc;
        }

        List<string> requirementList = new List<string>();

        foreach (TournamentLeagueRequirement tournamentLeagueRequirement in requirements)
        {
            GDSProxy.Instance.GetTournamentRequirementString(tournamentLeagueRequirement, requirementList);
        }

        // Labels already in labelRequirementList are reused, and each one gets its text through
        // SetLabelRequirement.
        Utils.SetListContent<UILabel, string>(labelRequirementTemplate, tableRequirement.transform, labelRequirementList, requirementList.ToArray(),
            SetLabelRequirement);

        tableRequirement.repositionNow = true;
        dragPanel.resetPosition = true;
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The fixed scale is set on every row, reused or new, so all rows end up the same size.
    /// </summary>
    public void SetLabelRequirement(int index, UILabel label, string requirement)
    {
        label.text = requirement;
        label.transform.localScale = new Vector3(24, 24, 1);
    }
}
