using UnityEngine;
using PureMVC.Interfaces;
using System.Security.Cryptography;
public class BeforeLogin : MonoBehaviour {
	public UILabel loginErrLabel;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clears any earlier login error when the form is submitted.
	/// </summary>
	void OnSubmit() {
		loginErrLabel.text = string.Empty;
	}
	
	
}
