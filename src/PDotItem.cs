/*
 * Reports this dot's page index to dotClickAction when clicked.
 */
using UnityEngine;
using System;

public class PDotItem : MonoBehaviour {

    public Action<int> dotClickAction;

    public int pageIdx;

    void OnItemClick()
    {
        if (dotClickAction != null)
        {
            dotClickAction(this.pageIdx);
        }
    }

}
