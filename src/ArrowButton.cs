/*
 * Flips bForward on every click of this object and then forwards the click to the linked popup
 * list via OnClicked. Click flips the same flag but leaves the list untouched.
 */
using UnityEngine;

public class ArrowButton : MonoBehaviour {
	public UIPopupList popList;
	public bool bForward = true;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(OnClicked);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnClicked(GameObject go){
		bForward = !bForward;
		TweenRotation tr = gameObject.GetComponentInChildren<TweenRotation>();
		if(tr!=null){
		}
		popList.OnClick();
	}

	public void Click(GameObject go){
		bForward = !bForward;
		TweenRotation tr = gameObject.GetComponentInChildren<TweenRotation>();
		if(tr!=null){
		}

	}
}
