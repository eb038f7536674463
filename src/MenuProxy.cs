/*
 * Loads menu definitions from JSON text assets under Resources/Menu and caches them by file name.
 * A missing or unreadable file is cached as an empty MenuVO, so it is only looked up once.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using JsonFx.Json;
/// <summary>
/// 导入menu数据配置文件
/// </summary>
public class MenuProxy : Proxy
{
    public const string NAME = "MenuProxy";

    Dictionary<string, object> allMenus = new Dictionary<string, object>();

    public MenuProxy() : base(NAME)
    {

    }

    public MenuVO GetMenu(string fileName)
    {
        if (allMenus.ContainsKey(fileName))
        {
            return allMenus[fileName] as MenuVO;
        }
        MenuVO newVO = GetVOFromFile(fileName);
        if (newVO == null)
        {
            newVO = new MenuVO();
        }
        allMenus[fileName] = newVO;
        return newVO;

    }

    MenuVO GetVOFromFile(string fileName)
    {
        try
        {
            // Any failure while loading or deserialising is caught below and reported as null.
            TextAsset ta = Resources.Load("Menu/" + fileName, typeof(TextAsset)) as TextAsset;
            if (ta == null)
            {
                return null;
            }

            MenuVO newVO = JsonReader.Deserialize<MenuVO>(ta.text);

            return newVO;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
