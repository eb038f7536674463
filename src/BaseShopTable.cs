/*
 * Base for shop screens, holding the cell prefab that subclasses instantiate.
 */
using UnityEngine;

/// <summary>
/// 商店界面基类
/// </summary>
public class BaseShopTable : MonoBehaviour
{
    [SerializeField]
    protected BaseShopItem shopItemPrefab;
}
