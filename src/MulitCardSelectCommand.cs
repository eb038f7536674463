/*
 * Command holding a lazily resolved MulitCardSelectView; Execute only defers to the base command.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;

public class MulitCardSelectCommand : SimpleCommand
{
	public const string MULIT_CARD_SELECT_ENTER = "mulit_card_select_enter";
	private MulitCardSelectView view;

	public MulitCardSelectCommand ()
	{
	}

	private MulitCardSelectView View {
		get{
			// Cached after the first success: a view already in the scene is reused, otherwise the
			// prefab is loaded and added under the main container's root panel.
			if(view == null){
				view = GameObject.FindObjectOfType<MulitCardSelectView>();
				if(view == null){
					GameObject prefab = Resources.Load("Prefabs/Migration/MulitSelectCardView") as GameObject;
					view = NGUITools.AddChild(MainContainer._instance.RootPanel.gameObject, prefab).GetComponent<MulitCardSelectView>();
				}
			}
			return view;
		}
	}
	
	public override void Execute (INotification notification)
	{
		base.Execute (notification);
	}
}
