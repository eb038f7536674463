/*
 * Runs a sliding banner of event icons. Each event gets two icons, one in grid and one in grid2.
 * Every sumTime seconds, tp1 and tp2 tween one step of itemWidth further, matching the positions
 * SetContent gives grid and grid2. The two rows leapfrog, so the banner wraps around. SetContent
 * rebuilds the icons and resets the positions, and Update drives the timer. With fewer than two
 * events nothing moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventCenterButton : MonoBehaviour
{

  public EventCenterIcon iconPrefab;
  public UIGrid grid;
  public UIGrid grid2;
  public TweenPosition tp1;
  public TweenPosition tp2;
  private bool beginCounting = false;
  private List<EventCenterIcon> iconList = new List<EventCenterIcon>();
  /// <summary>
  /// Negative, so each higher step index lies further left.
  /// </summary>
  private float itemWidth = -302f;
  private float startTime = -1f;
  /// <summary>
  /// Seconds between slides.
  /// </summary>
  private float sumTime = 5f;
  private float showTime = -1f;
  /// <summary>
  /// Step indices for the two tweens; each slide moves from (index - 1) * itemWidth to index *
  /// itemWidth.
  /// </summary>
  private int num = 1;
  private int num1 = 1;
  /// <summary>
  /// Both hold the event count and bound the step indices.
  /// </summary>
  private int sumNum = 0;
  private int sumNum1 = 0;
  // Use this for initialization
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
    UpdateAnimTimer();
  }

  void UpdateAnimTimer()
  {
    if (beginCounting)
    {
      // Real time is used, so Time.timeScale does not change the pace.
      showTime = Time.realtimeSinceStartup - startTime;
      if (showTime > sumTime)
      {
        startTime = Time.realtimeSinceStartup;
        tp1.from = new Vector3((float)itemWidth * (num - 1), 0f, 0f);
        tp1.to = new Vector3((float)itemWidth * num, 0f, 0f);
        tp1.ResetToBegin();
        tp1.Play(true);
        num += 1;

        tp2.from = new Vector3((float)itemWidth * (num1 - 1), 0f, 0f);
        tp2.to = new Vector3((float)itemWidth * num1, 0f, 0f);
        tp2.ResetToBegin();
        tp2.Play(true);
        num1 += 1;

        // With 3 events, num goes 1, 2, 3, and after the third slide it becomes 1 - 3 = -2. That
        // next tween starts at -3 * -302 = 906, to the right of the other row.
        if (num > sumNum)
        {
          num = 1 - sumNum1;
        }
        if (num1 > sumNum1)
        {
          num1 = 1 - sumNum;
        }
      }
    }
  }

  public void SetContent(EventCenterVO vo)
  {
    if (vo == null)
    {
      return;
    }
    beginCounting = true;
    startTime = Time.realtimeSinceStartup;

    num = 1;
    if (vo.EventItems == null)
      return;
    sumNum = vo.EventItems.Count;

    // grid2 starts one full row to the right: with 3 events its position is -3 * -302 = 906.
    num1 = 1 - vo.EventItems.Count;
    sumNum1 = vo.EventItems.Count;

    ClearEventsList();

    // Null entries get no icon, but they still count in sumNum and sumNum1.
    foreach (var item in vo.EventItems)
    {
      if (item != null)
      {
        EventCenterIcon icon = UnityEngine.Object.Instantiate(iconPrefab) as EventCenterIcon;
        icon.gameObject.transform.parent = grid.gameObject.transform;
        icon.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        icon.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        icon.SetContent(item);
        iconList.Add(icon);
      }
      if (item != null)
      {
        EventCenterIcon icon = UnityEngine.Object.Instantiate(iconPrefab) as EventCenterIcon;
        icon.gameObject.transform.parent = grid2.gameObject.transform;
        icon.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        icon.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        icon.SetContent(item);
        iconList.Add(icon);
      }
    }

    grid.repositionNow = true;
    grid2.repositionNow = true;
    grid.Reposition();
    grid2.Reposition();

    // Stops any running tween so it cannot overwrite the positions set next.
    tp1.enabled = false;
    tp2.enabled = false;
    grid.transform.localPosition = new Vector3((float)itemWidth * (num - 1), 0f, 0f);
    grid2.transform.localPosition = new Vector3((float)itemWidth * (num1 - 1), 0f, 0f);

    if (sumNum < 2)
    {
      beginCounting = false;
    }
    else
    {
      beginCounting = true;
    }
  }

  /// <summary>
  /// Stops the timer, destroys every icon in both grids and releases the EVENT_CENTER pool entry.
  /// DestroyImmediate removes the children at once, so the Reposition calls after it no longer see
  /// them.
  /// </summary>
  public void ClearEventsList()
  {
    beginCounting = false;
    grid.Reposition();
    grid2.Reposition();
    foreach (EventCenterIcon item in iconList)
    {
      if (item.gameObject != null)
      {
        DestroyImmediate(item.gameObject);
      }
    }
    iconList.Clear();
    grid.Reposition();
    grid2.Reposition();
    AssetPool.Instance.Release(AssetPoolId.EVENT_CENTER);
  }
}
