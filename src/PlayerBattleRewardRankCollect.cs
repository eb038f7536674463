/*
 * Builds one page of the reward ranking, made of five rank rows stacked top to bottom, and fills a
 * row by index. The point icon settings are stored here and pushed into a row each time that row
 * is filled.
 */
using UnityEngine;

public class PlayerBattleRewardRankCollect : MonoBehaviour {

    public PlayerBattleRewardRankItem rankItemPrefab;
    private PlayerBattleRewardRankItem[] arr_rankItem;
    private string iconName = null;
    private bool isOtaIcon = false;
    

    /// <summary>
    /// Rows per page. Callers fill pages five entries at a time.
    /// </summary>
    private readonly int createChildeCount = 5;



	public void InitRankCollect()
    {
        GameObject parentGo = gameObject;
        arr_rankItem = new PlayerBattleRewardRankItem[createChildeCount];
        Vector3 beginPos = new Vector3(0F, 150F, 0F);
        for (int i = 0; i < createChildeCount; i++)
        {
            arr_rankItem[i] = NGUITools.AddChild(parentGo, rankItemPrefab.gameObject).GetComponent<PlayerBattleRewardRankItem>();
            // Rows start at y = 150 and step down 60 units each, so row 4 sits at 150 - 240 = -90.
            arr_rankItem[i].transform.localPosition = beginPos - Vector3.up * 60F * i;
            arr_rankItem[i].NeedSowBg(i);
        }        
    }


    public void SetIconName(string iconName,bool isOtaIcon)
    {
        this.iconName = iconName;
        this.isOtaIcon = isOtaIcon;
    }

    public void SetSigleContent(int index, RankItemInof vo)
    {
        // Does nothing before InitRankCollect has created the rows.
        if (arr_rankItem == null)
            return;
        // Indexes past the row count wrap around: index 7 fills row 2.
        int targetIndex = index >= createChildeCount ? index % createChildeCount : index;
        arr_rankItem[targetIndex].SetIconName(iconName, isOtaIcon);
        arr_rankItem[targetIndex].SetContent(vo);
    }

}
