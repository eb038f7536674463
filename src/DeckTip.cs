/*
 * Tip label that shows text by playing its animation and collapses to zero height whenever
 * disabled.
 */
using UnityEngine;

public class DeckTip : MonoBehaviour
{
    public UILabel lb_context;
    public Animation ani;

    void Awake()
    {
    }

    void Update()
    {
    }

    void OnDisable()
    {
        Reset();
    }

    public void ShowTip(string ctx)
    {
        PrideRo.Utils.SetLabel(lb_context, ctx);
        ani.Play();
    }

    public void Reset()
    {
        transform.localScale = new Vector3(1, 0, 1);
    }
}
