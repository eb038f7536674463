using UnityEngine;

public class ForgotPwdScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
	
	/// <summary>
	/// Press and release both arrive here and neither triggers anything.
	/// </summary>
	void OnPress (bool isDown) {
	         
	}
}
