/*
 * Keeps a list horizontally centred when it holds fewer items than its capacity. AdjustToCenter
 * only records the item count and marks the list as pending. The next Update, run while the object
 * is active in the hierarchy, measures the NGUI widget bounds and offsets the list from the x
 * position captured in Start.
 */
using UnityEngine;

public class PosAdjuster : MonoBehaviour
{
    public GameObject unit;
    public int capacity = 0;

    private float borderLength;
    private float initListX = 0f;
    private int itemCount = 0;

    private bool adjusted = true;

    public void AdjustToCenter(int itemCount)
    {
        this.itemCount = itemCount;
        adjusted = false;
    }

    void Start()
    {
        initListX = transform.localPosition.x;
    }

    void Update()
    {
        if (!adjusted && gameObject.activeInHierarchy && itemCount != 0)
        {
            // The flag is cleared before measuring, so each AdjustToCenter request repositions the
            // list only once.
            adjusted = true;

            {
                borderLength = NGUIMath.CalculateRelativeWidgetBounds(transform).size.x * transform.localScale.x;
                // Each empty slot shifts the list by half an item width. For example, capacity 5,
                // 3 items and a scaled width of 300 give 300/3/2 = 50 per empty slot, so x =
                // initListX + 100.
                transform.localPosition = new Vector3(initListX + ((capacity - itemCount) * (borderLength / itemCount / 2.0f)),
                    transform.localPosition.y, transform.localPosition.z);
            }
        }
    }
}
