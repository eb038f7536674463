/*
 * Maze reward (chest) event. It asks the view, through the Boss view action, for a Vector2 target.
 * It shows the first dropped item's icon and count, plays a drop animation after half a second,
 * then moves the icon toward the target. At the end it hides itself, notifies the top bar with the
 * count, and calls its callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class MazeRewardEvent : MonoMazeEvnet
{
    [SerializeField]
    private OTA_UITexture ota_icon;
    
    [SerializeField]
    private Animation ani_item;
    
    [SerializeField]
    private TweenPosition tween_item;
    
    [SerializeField]
    private UILabel lab_count;

    private int rewardCount;

    private Vector2 targetPos;

    private readonly float flyToTargetDuration = 0.7f;

    private readonly Vector3 TargetScale = Vector3.one * 0.8f;

    /// <summary>
    /// Returns Excute; the callback runs from ItemAnimFinished after the flight.
    /// </summary>
    public override int callbackOrder
    {
        get
        {
            return 1;
        }
    }

    private void Awake()
    {
        // The drop animation ending starts the flight. The tween's onFinished is wired to the same
        // end handler as the flight.
        ani_item.GetComponent<AnimControl>().OnAnimFinished = DropAnimFinished;
        tween_item.onFinished = ItemAnimFinished;
        ani_item.gameObject.SetActive(false);
    }

    protected override void Excute(MazeEventManager eventManager, SimpleEventArgs args)
    {
        // The view must answer with args whose data is a Vector2, or the cast in
        // GetTargetPositionFromArgs fails.
        var e = eventManager.SendViewAction(MazeEventManager.MazeEventType.Boss, null);

        this.GetTargetPositionFromArgs(e);

        DropVO dropArgs = args.data as DropVO;
        if (dropArgs != null && dropArgs.itemList != null)
        {
            // Only the first item of the drop is shown; the loop breaks after it.
            foreach (var item in dropArgs.itemList)
            {
                SetItemTex(item);

                break;
            }

            this.tween_item.transform.localPosition = Vector3.zero;
            // The animation starts 0.5 seconds later, once the icon is back at the origin.
            this.Invoke("PlayItemAnim", 0.5f);
        }
    }

    private void SetItemTex(KeyValuePair<string, int> rewardItem)
    {
        int rewardItemId;
        
        // A key that fails to parse gives id 0.
        int.TryParse(rewardItem.Key, out rewardItemId);
        

        if (ResourcePathConfig.IsOTAItem(rewardItemId))
        {
            string atlasPath = string.Empty;
            string imagePath = string.Empty;
            string path = string.Empty;
             // OTA items load their image from the path this fills in; other items use the texture
             // manager path.
             ResourcePathConfig.ItemPathConfig(1, rewardItemId, ref atlasPath, ref imagePath, ref path);

            ota_icon.gameObject.SetActive(true);
            ota_icon.SetMiscRes(path, false, AssetPoolId.DEFAULT);
        }
        else
        {
            var item_tex = ota_icon.GetComponent<EXT_UITexture>();
            item_tex.setTexturePath(TextureManager.Instance.GetItemPath(rewardItem.Key));
            item_tex.gameObject.SetActive(true);
        }
        this.rewardCount = rewardItem.Value;
        this.lab_count.text = this.rewardCount.ToString();
    }

    private void PlayItemAnim()
    {
        base.transform.localPosition = Vector3.zero;
        this.ani_item.gameObject.SetActive(true);
    }

    private void DropAnimFinished(Object obj)
    {
        this.StartCoroutine(IE_FlyToTarget());
    }
    
    private void ItemAnimFinished(UITweener tweener)
    {
        base.gameObject.SetActive(false);
        this.ani_item.gameObject.SetActive(false);
        
        ApplicationFacade.Instance.SendNotification("maze_module_top_bar_add", this.rewardCount);

        if (this.Callback != null)
        {
            this.Callback();
        }
    }

    private IEnumerator IE_FlyToTarget()
    {
        float curTime = 0.0f;
        // The frame time is read once, so the step count depends on that first frame. For example,
        // 0.02 gives 35 steps for 0.7 seconds.
        float deltaTime = Time.deltaTime;
        Transform item = tween_item.transform;
        Vector3 targetPos = this.targetPos;
        // Keeps the icon's own depth so only x and y move toward the target.
        targetPos.z = item.position.z;

        while (curTime < this.flyToTargetDuration)
        {
            // Each step covers 10% of the remaining distance, so after 35 steps the icon is about
            // 97.5% of the way there.
            item.position = Vector3.Lerp(item.position, targetPos, 0.1f);
            item.localScale = Vector3.Lerp(item.localScale, TargetScale, 0.1f);
            
            curTime += deltaTime;
            yield return null;
        }
        // The completion runs first, and the scale is reset afterwards for the next reward.
        ItemAnimFinished(null);
        item.localScale = Vector3.one;
    }

    private void GetTargetPositionFromArgs(SimpleEventArgs args)
    {
        this.targetPos = (Vector2)args.data;
    }
}
