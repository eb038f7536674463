/*
 * Shows where the player's troops are garrisoned relative to one castle and sets a single button
 * to garrison, move here or leave. SetContent marks the shared CastleBaseView.viewType as
 * GARRISON, and Close resets it to MAIN. Garrison sends the castle id and the chosen action to
 * CastleSiegeProxy.upgradeGarrison, then closes the panel.
 */
using UnityEngine;
using PrivetorLab.Core;

public class CastleGarrisonInfoView : CastleBaseView
{
    public  string      castleId;
    public UILabel curNum;
    public UILabel curCastleName;
    public UILabel buttonText;
    public enum GarrisonType : int
    {
        garrison = 0,
        leave = 1
    }
    
    private GarrisonType type;

    public void SetContent(CastleInfoVO data)
    {
      
        CastleBaseView.viewType = CastleBaseView.CastleEnterStateViewType.GARRISON;
        base.ShowView(null);
        curNum.text = string.Format(DataStr.getString("castle.garrison.garrsioned"), data.defenseVo.garrisonTroopNum);
        // garrisonCastleId 0 means no garrison anywhere; equal to this castle means troops are
        // here and can leave; any other id offers moving them here, which is also sent as
        // garrison.
        if (data.garrisonCastleId == 0)
        {
            curCastleName.text = string.Empty;
            buttonText.text = DataStr.getString("castle.view.garrison");
            type = GarrisonType.garrison ;
        }
        else if (data.garrisonCastleId == data.castleId)
        {
            curCastleName.text = DataStr.getString("castle.garrison.thisPlace");
            buttonText.text = DataStr.getString("castle.garrison.leave");
            type = GarrisonType.leave;
        }
        else 
        {
            string cName = CastleMarcher.GetCastleName(data.garrisonCastleId.ToString());
            curCastleName.text = string.Format(DataStr.getString("castle.garrison.otherPlace"), cName);
            buttonText.text = DataStr.getString("castle.garrison.moveHere");
            type = GarrisonType.garrison;
        }
        castleId = data.castleId.ToString();
    }

    void Close()
    {
        base.DisableView();
		CastleBaseView.viewType = CastleBaseView.CastleEnterStateViewType.MAIN;
    }

    void Garrison()
    {
        // Enum ToString sends the member name, "garrison" or "leave", not its number.
        innerProxy.upgradeGarrison(castleId,type.ToString());
        Close();
    }

    public CastleSiegeProxy innerProxy
	{
		get{return (ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy")) as CastleSiegeProxy;}
	}
}
