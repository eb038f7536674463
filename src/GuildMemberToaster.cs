using UnityEngine;

/// <summary>
/// Holds tween references only and has no behaviour of its own.
/// </summary>
public class GuildMemberToaster : MonoBehaviour {

    public TweenAlpha alphaTweener;
	public TweenPosition posTweener;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}
}
