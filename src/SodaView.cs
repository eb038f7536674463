using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class SodaView : MonoBehaviour
{
    public GameObject go_icon;

    void OnSodaIconClick()
    {
    }

	// Update is called once per frame
	void Update ()
	{
        // Runs every frame, so the icon stays hidden whatever shows it.
        go_icon.SetActive(false);
	}
}
