/*
 * Shows an array of data objects as child items made from a prefab, reusing a pool of instances.
 * Awake fills the pool with defaultPoolSize items. SetContent activates one item per entry and
 * sends it SetContent, Highlight and SetAction or ClearAction messages. It hides the unused items,
 * then asks this object to Reposition. Items are never destroyed, so the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PrivetorLab.Core;

public class CommonList : MonoBehaviour
{
    public GameObject ItemPrefab;

    public int defaultPoolSize;

    List<GameObject> itemList = new List<GameObject>();

    void Awake()
    {
        // Pre-creating items means the first SetContent call usually does not need to instantiate
        // anything; a size of zero or less creates none.
        for (int i = defaultPoolSize; i > 0; i--)
        {
            CreateNewItem();
        }
    }

    public void SetContent(object[] listData, float factor = 1, IActionHandler handler = null)
    {
        // When listData is null, last stays 0 and the loop below hides every pooled item.
        int last = 0;
        if (listData != null)
        {
            for (last = 0; last < listData.Length; last++)
            {
                GameObject item = null;
                if (itemList.Count < last + 1)
                {
                    item = CreateNewItem();
                }
                else
                {
                    item = itemList[last];
                }
                item.SetActive(true);

                // This send has no DontRequireReceiver option, so each item prefab needs a
                // SetContent receiver, such as a CommonListItem subclass.
                item.SendMessage("SetContent", listData[last]);

                try
                {
                    // Highlight is true only for factor above 1, so the default factor of 1 sends
                    // false.
                    item.SendMessage("Highlight", factor > 1, SendMessageOptions.DontRequireReceiver);
                }
                catch (Exception e) { }

                if (handler != null)
                {
                    // SetAction and ClearAction are protected in CommonListItem; SendMessage still
                    // reaches them.
                    item.SendMessage("SetAction", handler, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    item.SendMessage("ClearAction", SendMessageOptions.DontRequireReceiver);
                }

            }
        }

        while (last < itemList.Count)
        {
            itemList[last++].SetActive(false);
        }
        gameObject.SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);

    }


    private GameObject CreateNewItem()
    {
        GameObject newObj = Instantiate(ItemPrefab) as GameObject;
        // Scale and position are reset after parenting, so the new item sits at the parent's
        // origin with unit local scale.
        newObj.transform.parent = gameObject.transform;
        newObj.transform.localScale = Vector3.one;
        newObj.transform.localPosition = Vector3.zero;

        itemList.Add(newObj);

        return newObj;
    }
}
