/*
 * Re-lays out the attached UITable every time the object is enabled.
 */
using UnityEngine;

public  class KTable : MonoBehaviour {

    public UITable table;

    void OnEnable() {
        table.Reposition();
    }
}
