/*
 * Language picker. Awake builds a fixed pool of hidden radio options, and the first SetContent
 * fills them from a JSON resource and checks the current language. A newly checked option reports
 * its id to the action handler.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class LangOption : UICheckbox{
	public string langId;
	public UILabel lb_lang;
	
	/// <summary>
	/// Only the option becoming checked reports, so the option being unchecked in the same group
	/// sends nothing.
	/// </summary>
	void OnActivate() { 
		SettingLangView root = NGUITools.FindInParents<SettingLangView>(gameObject);
		if (root!=null && isChecked){
			root.onChoose(this);
		}
	}
	
	public void SetContent(string id, string str) {
		langId = id;
		PrideRo.Utils.SetLabel(lb_lang, str);
	}
}

public class SettingLangView : MonoBehaviour {
	public LangOption itemPrefab;
	public UITable uiTable;
	public List<LangOption> options; 
	public PrivetorLab.Core.IActionHandler actionHandler;
	
	private bool isLoaded;
	
	void Awake (){
		for (int i = 0; i < 18; i++) {
			LangOption option = Instantiate(itemPrefab) as LangOption;
			option.transform.parent = uiTable.transform;
			option.transform.localScale = Vector3.one;
			// A shared radioButtonRoot makes all 18 options one radio group.
			option.radioButtonRoot = uiTable.transform;
			option.gameObject.SetActive(false);
			options.Add(option);
		}
		uiTable.repositionNow=true;
	}
	
	private void loadOptions(){
		TextAsset textAsset = Resources.Load("Lang/options",typeof(TextAsset)) as TextAsset;
		if(textAsset==null){
			return;
		}
		AppLangVO obj = JsonReader.Deserialize<AppLangVO>(textAsset.text);
		// Entries fill options in the dictionary's enumeration order. Entries beyond the 18
		// options are ignored, and options never filled stay hidden.
		if (obj.lang!=null){
			int count = 0;
			int max = options.Count;
			foreach(KeyValuePair<string, string> item in obj.lang){
				if (count<max){
					options[count].SetContent(item.Key,item.Value);
					options[count].gameObject.SetActive(true);
				}else{
					break;
				}
				count++;
			}
		}
	} 
		
	public void onChoose(LangOption option){
		actionHandler.handleAction("ac_choose_lang", option.langId, this);
	}
	
	public void SetContent(string lang) {
		// isLoaded is set even when the resource is missing, so loading is tried only once.
		if (!isLoaded){
			loadOptions();
			isLoaded = true;
		}
		foreach (LangOption item in options) {
			item.isChecked = item.langId==lang;
		}
	}
	
	public void OnHomeClick(){
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}
