using UnityEngine;
using DG.Tweening;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using TKResourceEntity;
using TKProxyEntity;
using TKParserEntity;
using TKParser;
using TKCSVEntity;
using Random=UnityEngine.Random;
using Fabric;
using TKUtils;

public class CardADPage : GetNewCardView
{
    public override void OpenBox ()
    {
        OnLight();
    }
}
