/*
 * Shows a cumulative-consumption event: a progress bar and count from current over target
 * consumption, plus one EventConsumptionItem per consumption item. The rows are pooled and reused
 * between calls. OnCliamed lets callers mark a row claimed by its item id.
 */
using UnityEngine;

using System.Collections.Generic;
using DG.Tweening;
using System;

//活动窗口，累计消费活动
public class EventConsumptionView : MonoBehaviour
{
    public UISlider slider;
    public UILabel progress;
    public UIDraggablePanel draggablePanel;
    public UIGrid itemRoot;
    public EventConsumptionItem itemPrefab;
    readonly List<EventConsumptionItem> items = new List<EventConsumptionItem>();



    public void SetContent(EventConsumptionInfo info)
    {
        // Progress is the plain ratio. For example, 300 of 1000 gives a slider value of 0.3 and
        // the text "300/1000".
        slider.sliderValue = (float)info.curConsumption / (float)info.tarConsumption;
        progress.text = string.Format("{0}/{1}",info.curConsumption,info.tarConsumption);

        for (int i = 0; i < info.consumptionItems.Length; i++)
        {
            EventConsumptionItem item = null;
            // Existing rows are reused in order. New ones are created only when the list is longer
            // than any shown before.
            if (i < items.Count)
            {
                item = items[i];
            }
            else
            {
                item = GameObject.Instantiate(itemPrefab) as EventConsumptionItem;
                item.transform.parent = itemRoot.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;
                items.Add(item);
            }
            item.SetContent(info.consumptionItems[i]);
            item.gameObject.SetActive(true);
        }


        // Rows left over from a longer earlier list are hidden, not destroyed.
        for (int i = info.consumptionItems.Length; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        itemRoot.repositionNow = true;
        draggablePanel.resetPosition = true;
    }

    public void OnCliamed(int id)
    {
        for (int i = 0; i < items.Count; i++)
        {
            // Hidden pooled rows are skipped, so an earlier list's data is not marked.
            if (items[i].gameObject.activeSelf && items[i].data!=null && items[i].data.id == id)
            {
                items[i].OnClaimed();
            }
        }
    }


}
