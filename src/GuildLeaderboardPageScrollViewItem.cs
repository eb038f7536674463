/*
 * Shows one leaderboard row: rank, a medal for the top three, name, might and member count.
 */
using UnityEngine;
using PrideRo;

public class GuildLeaderboardPageScrollViewItem : GuildScrollViewItem
{
  #region behavior overrides

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
  
  public override void SetContent( GuildItem voValue )
  {
    // A null argument keeps the previously stored vo, so the row redraws its old data.
    if (voValue != null) { vo = voValue; }
    
    rankLabel.text = vo.rank.ToString();
    // The medal is shown only for ranks 1 to 3; other ranks, including 0 and below, hide it.
    rankSprite.gameObject.SetActive((vo.rank <= 3) && (vo.rank > 0));
    switch (vo.rank)
    {
      case 1:
        rankSprite.spriteName = "battle_icon_medal_gold";
        break;
      case 2:
        rankSprite.spriteName = "battle_icon_medal_silver";
        break;
      case 3:
        rankSprite.spriteName = "battle_icon_medal_cuprum";
        break;
    }
    nameLabel.text = vo.name;
    mightLabel.text = vo.mights.ToString();
    // Shows members as "current/max", for example "18/30".
    membersLabel.text = vo.members.ToString() + "/" + vo.maxMember.ToString();
  }
  
  #endregion
}
