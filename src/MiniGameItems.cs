/*
 * A mini-game tile that pairs an animated OTA icon with a CommonReward child, both found by fixed
 * child paths in Awake. SetIcon loads the icon. SetReward keeps the QuestRewardVO in Data, shows
 * the reward and draws it through CommonReward's older QuestRewardVO entry point, and HideReward
 * hides it again.
 */
using System;
using UnityEngine;
using DG.Tweening;
using PrideRo;
using PureMVC.Patterns;

public class MiniGameItems: MonoBehaviour
{
    private OTA_UITexture ota_icon;
    private CommonReward reward;

    public QuestRewardVO Data { get; private set; }
    public bool Marked { get; set; }
    public int Index { get; set; }

    private void Awake()
    {
        this.ota_icon = this.transform.Find("anim/pumpink").GetComponent<OTA_UITexture>();
        this.reward = this.transform.Find("reward/RewardItem").GetComponent<CommonReward>();
    }

    public void SetIcon(string iconName)
    {
        this.ota_icon.SetMiniGameRes(iconName);
    }

    public void HideReward()
    {
        this.reward.gameObject.SetActive(false);
    }
    
    public void SetReward(QuestRewardVO data)
    {
        Data = data;
        this.reward.gameObject.SetActive(true);
		this.reward.SetContentOld(data);
    }
}
