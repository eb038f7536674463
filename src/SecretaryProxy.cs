/*
 * Picks what the secretary says: the story line chosen by the last matching event, otherwise a
 * random tip weighted by priority among the tips the player's level unlocks. Assigning gds
 * rebuilds the tip and story lists from the dictionary and drops any chosen story line.
 */
using System.Collections.Generic;
public class SecretaryProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "Secretary";
	public const string EVENT_QUEST = "quest:";
	public const int TYPE_TIPS = 1;
	public const int TYPE_STORY = 2;

	private Dictionary<string, SecretarySpeechVO> gds_dict = new Dictionary<string, SecretarySpeechVO>(); // gamedatastatic dictionary
	private List<SecretarySpeechVO> gds_tips = new List<SecretarySpeechVO>(); // contains TYPE_TIPS
	private List<SecretarySpeechVO> gds_story = new List<SecretarySpeechVO>(); // contains TYPE_STORY
	private string storyTipID = string.Empty;

	public SecretaryProxy() : base(NAME)
	{ }
	
	#region Getter and Setter
	public Dictionary<string, SecretarySpeechVO> gds
	{
		get { return gds_dict; }
		set 
		{
			gds_dict = value;
			gds_tips.Clear(); gds_story.Clear(); storyTipID = string.Empty;
			foreach(KeyValuePair<string, SecretarySpeechVO> pair in gds_dict)
			{
				if(pair.Value.type == TYPE_TIPS)
					gds_tips.Add(pair.Value);
					
				if(pair.Value.type == TYPE_STORY)
					gds_story.Add(pair.Value);
			}
		}
	}
	#endregion

	#region Story
	public void ProcessEvent(string strEvent)
	{
		foreach(SecretarySpeechVO vo in this.gds_story)
		{
			if(vo.trigger == strEvent)
			{
				// When several story entries share a trigger, the last one in dictionary order
				// wins; an event that matches nothing keeps the earlier choice.
				this.storyTipID = vo.id.ToString();
			}
		}
	}
	#endregion

	#region Tips
	public string GetTips()
	{
		if( !string.IsNullOrEmpty(storyTipID) )
		{
			// Once chosen, a story line is returned on every call until gds is assigned again.
			return DataStr.getString( "tips." + storyTipID );
		}
		else
		{
			int lv = PlayerInfoProxy.GetPlayerInfo().level;
			int totalPriority = 0;
			foreach(SecretarySpeechVO vo in gds_tips)
			{
				if(lv >= vo.level)
					totalPriority += vo.priority;
			}
			
			// Weighted draw: with unlocked priorities 3 and 5 the total is 8 and sp falls in 0..7;
			// sp 0 to 3 reaches zero or below on the first tip, and 4 to 7 on the second. With no
			// unlocked tip nothing matches and an empty string is returned.
			int sp = UnityEngine.Random.Range(0, totalPriority);
			foreach(SecretarySpeechVO vo in gds_tips)
			{
				if(lv >= vo.level)
				{
					sp -= vo.priority;
					if(sp <= 0)
						return DataStr.getString("tips." + vo.id);
				}
			}
			return string.Empty;
		}
	}
	#endregion
}
