/*
 * Runs a tapping mini game during a battle. initForOneBattle resets the static score and hides
 * every dot. Each initForOnClick shows the four tap targets; after half a second it picks one at
 * random to pulse and opens a 0.8 second window for a single tap. The whole group hides 2.5
 * seconds after the round began. A tap on the chosen target scores a point and shines green; any
 * other target shines red.
 */
using System.Collections;
using UnityEngine;

public class DotsController : MonoBehaviour {
	public GameObject dotsRoot;
	public EXT_UITexture[] dots;
	public EXT_UITexture[] parentDots;
	public EXT_UITexture[] shineDots;
	/// <summary>
	/// Static, so the score outlives the component and can be read by the PvE result screen; only
	/// initForOneBattle resets it.
	/// </summary>
	public static int points = 0;
	public static int totalClick = 0;
	private Texture2D dotGrey;
	private Texture2D dotBlue;
	private bool clickAble = false;
	private int correctDot;
	
	
	public void initForOneBattle() {
		points = 0;
		totalClick = 0;
		foreach (EXT_UITexture dot in dots) {
			dot.gameObject.SetActive(false);
		}
		foreach (EXT_UITexture parentDot in parentDots) {
			parentDot.gameObject.SetActive(false);
		}
		foreach (EXT_UITexture shineDot in shineDots) {
			shineDot.gameObject.SetActive(false);
		}
	}
	
	public void initForOnClick()
	{
		clickAble = false;
		totalClick++;
		dotsRoot.SetActive(true);
		foreach (EXT_UITexture dot in dots) {
			dot.gameObject.SetActive(false);
			dot.color = Color.white;
			dot.setTexture(dotGrey, false);
		}
		foreach (EXT_UITexture parentDot in parentDots) {
			parentDot.gameObject.SetActive(true);
			parentDot.color = Color.white;
			parentDot.alpha = 0.6f;
			parentDot.setTexture(dotGrey, false);
		}
		foreach (EXT_UITexture shineDot in shineDots) {
			shineDot.gameObject.SetActive(false);
			shineDot.color = UnityEngine.Color.red;
			shineDot.alpha = 0.5f;
			shineDot.setTexture(dotBlue, false);
		}
		StartCoroutine(showCorrectPoint());
		Invoke("hideDots", 2.5f);
	}
	
	public void hideDots() {
		dotsRoot.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		foreach (EXT_UITexture parentDot in parentDots) {
			UIEventListener.Get(parentDot.gameObject).onClick += this.dotClick;
		}
	}
	
	void dotClick(UnityEngine.GameObject target) {
		if (clickAble) {
			// Each parent dot's object name must be its integer index, matching shineDots;
			// int.Parse throws on any other name.
			int index = int.Parse(target.name);
			if (correctDot == index) {
				SoundHelper.PlaySFX ("SFX/CityEventTap/Green", 1);
				points++;
				showClickResult(index, true);
			} else {
				SoundHelper.PlaySFX ("SFX/CityEventTap/Red", 1);
				showClickResult(index, false);
			}
			// Clearing clickAble after one tap means each round takes at most one answer.
			clickAble = false;
		}
	}
	
	void showClickResult(int index, bool succeed) {
		if (succeed) {
			shineDots[index].color = UnityEngine.Color.green;
		} else {
			shineDots[index].color = UnityEngine.Color.red;
		}
		shineDots[index].alpha = 0.5f;
		shineDots[index].gameObject.SetActive(true);
		for (int i=0;i<parentDots.Length;i++) {
			if (i != index) {
				parentDots[i].alpha = 0.3f;
			}
		}
	}
	
	IEnumerator showCorrectPoint() {
		yield return new WaitForSeconds(0.5f);
		// The int overload excludes the upper bound, so index is 0 to 3; dots and shineDots need
		// at least four entries.
		int index = UnityEngine.Random.Range(0, 4);
		dots[index].gameObject.SetActive(true);
		dots[index].setTexture(dotGrey, false);
		TweenScale ts = dots[index].GetComponent<TweenScale>();
		ts.enabled = true;
		ts.ResetToBegin();
		ts.Play(true);
		correctDot = index;
		clickAble = true;
		yield return new WaitForSeconds(0.8f);
		clickAble = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected void OnEnable() {
		this.dotGrey = Resources.Load("UI/dotGrayScale", typeof(Texture2D)) as Texture2D;
		this.dotBlue = Resources.Load("UI/dotBlue", typeof(Texture2D)) as Texture2D;
	}
	
	/// <summary>
	/// Material textures are cleared before the loaded textures are unloaded; OnEnable loads them
	/// again.
	/// </summary>
	protected void OnDisable() {
		foreach (EXT_UITexture dot in dots) {
			if (dot.material != null) {
				dot.material.mainTexture = null;
			}
		}
		foreach (EXT_UITexture shineDot in shineDots) {
			if (shineDot.material != null) {
				shineDot.material.mainTexture = null;
			}
		}
		foreach (EXT_UITexture parentDot in parentDots) {
			if (parentDot.material != null) {
				parentDot.material.mainTexture = null;
			}
		}
		Resources.UnloadAsset(dotGrey);
		Resources.UnloadAsset(dotBlue);
	}
}
