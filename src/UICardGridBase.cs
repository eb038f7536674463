/*
 * Serves as the base for the card grid. On Awake it collects the existing children as cards,
 * creates optional leading and trailing padding objects from a prefab, and records the start
 * position of the enclosing UIDraggablePanel, which is the zero point for scroll offsets. The item
 * methods edit goList and set repositionNow, so the subclass redoes the layout on its next
 * LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICardGridBase : MonoBehaviour
{
    public float cellWidth  = 95;
    public float cellHeight = 135;

    public GameObject paddingPrefab;
	public int paddingPixar;

    protected GameObject paddingAhead;
    protected GameObject paddingTail;

    protected UIDraggablePanel dragPanel;
    protected Vector3 initPosition;
    protected List<GameObject> goList = new List<GameObject>();

	public bool repositionNow = true;

    void Awake()
    {
        InitBase();
    }

    private void InitBase()
    {
        // Children are collected before the padding is instantiated under this transform, so
        // padding never enters goList.
        InitChildren();
        InitPadding();

        // A UIDraggablePanel must exist among the parents; the position copied here is the zero
        // point for every scroll offset.
        dragPanel       = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        Vector3 pos     = dragPanel.transform.localPosition;
        initPosition    = new Vector3(pos.x, pos.y, pos.z);
    }

    private void InitChildren()
    {
        for(int i = 0, count = transform.childCount; i < count; i++)
        {
            goList.Add(transform.GetChild(i).gameObject);
        }
    }

    private void InitGo(GameObject go)
    {
        go.transform.parent        = transform;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale    = new Vector3(1,1,1);
    }

    public void InitPadding()
    {
        if (paddingPrefab == null)
        {
            // Without a prefab no padding exists, so its width is forced to 0 and the layout
            // starts at x 0.
            paddingPixar = 0;
            return;
        }

        paddingAhead = Instantiate(paddingPrefab) as GameObject;
        paddingTail  = Instantiate(paddingPrefab) as GameObject;

        InitGo(paddingAhead);
        InitGo(paddingTail);
    }

    public void AddItem(GameObject go)
    {
        foreach (GameObject g in goList)
        {
            // A card already in the list is ignored.
            if (g == go) return;
        }
        go.transform.parent = transform;
        // The card stays hidden until the next layout activates it.
        go.SetActive(false);

        goList.Add(go);

        repositionNow = true;
    }

    public void RemoveItem(GameObject go)
    {
        goList.Remove(go);

        Destroy(go);

        repositionNow = true;
    }

    public void Clear()
    {
        // Only the cards are destroyed; the padding objects stay.
        foreach (GameObject go in goList)
        {
            Destroy(go);
        }

        goList.Clear();

        repositionNow = true;
    }

    public bool isPadding(GameObject go)
    {
        return go == paddingTail || go == paddingAhead;
    }

    public int FindIndex(GameObject go)
    {
        // Returns -1 when go is not in the list.
        return goList.FindIndex(delegate(GameObject curGo)
        {
            return go == curGo;
        });
    }

    /// <summary>
    /// This exposes the list itself, so edits made through it do not set repositionNow.
    /// </summary>
    public List<GameObject> elements { get { return goList; } }
}
