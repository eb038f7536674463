/*
 * Base for castle screen views: ShowView and DisableView switch the optional viewRoot object on
 * and off, and the static viewType records which castle view is entered.
 */
using UnityEngine;
using PrideRo;
using PrivetorLab.Core;
using WallyAlDente.Json;


public class CastleBaseView : MonoBehaviour {
	public static CastleEnterStateViewType viewType = CastleEnterStateViewType.MAIN;
	public  enum CastleEnterStateViewType
	{
		MAIN,
		GARRISON,
		UPGRADE
	}
	public GameObject viewRoot;

	public virtual void ShowView(CastleInfoVO vo = null) 
	{
		if(viewRoot != null)
		{
			viewRoot.SetActive(true);
		}
	}

	public virtual void DisableView()
	{
		if(viewRoot != null)
		{
			viewRoot.SetActive(false);
		}
	}
}
