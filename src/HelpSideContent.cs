/*
 * Unity component whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class HelpSideContent : MonoBehaviour
{
	//=====================================================
	// Unity
	//=====================================================
	void Start()
	{
		
	}
	
	void Update()
	{

	}

	
}
