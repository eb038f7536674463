/*
 * In this page variant, opening the box just triggers the inherited OnLight.
 */
using UnityEngine;
using DG.Tweening;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Random=UnityEngine.Random;
using Fabric;

public class CardADPage : GetNewCardView
{
    public override void OpenBox ()
    {
        OnLight();
    }
}
