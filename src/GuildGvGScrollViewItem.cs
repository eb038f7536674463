using System;
using UnityEngine;
using PrideRo;

/// <summary>
/// 
/// This is an extension of GuildScollViewItem. It is extremely similar except
/// it contains references to labels that are Gvg specific instead of shared
/// labels.
/// 
/// </summary>
public class GuildGvGScrollViewItem : GuildScrollViewItem
{
  #region reference to labels on items
  
  public UILabel worldLabel;
	public UILabel leagueLabel;
	public UILabel exploitLabel;
  
  #endregion
  
  #region base overrides

  /// <summary>
  /// The base fills the shared labels first. voValue has to be non-null because its fields are read
  /// directly here.
  /// </summary>
  public override void SetContent( GuildItem voValue )
  {
    base.SetContent( voValue );
    worldLabel.text = voValue.worldId.ToString();
    leagueLabel.text = String.Format( "{0}({1})", GvGInfo.GetStageName(voValue.stage), vo.winTimes );
    exploitLabel.text = voValue.lastFeat.ToString();
  }
  
  #endregion
  
}
