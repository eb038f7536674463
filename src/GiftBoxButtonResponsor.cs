/*
 * Plays a tap sound, then raises the static GiftBoxClickHandler event when the gift box button is
 * clicked.
 */
using UnityEngine;
using System;

public class GiftBoxButtonResponsor : MonoBehaviour
{
    public static event EventHandler<System.EventArgs> GiftBoxClickHandler;

	void Start ()
    {
	
	}
	
	void OnGiftBoxButtonClick ()
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        GiftBoxClickHandler(this, new System.EventArgs());
	}
}
