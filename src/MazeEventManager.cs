/*
 * Dispatches maze events by type id. ExcuteMazeEvent lazily builds a table of plain events and
 * instantiated prefab events, then hands over the callback or calls it itself according to each
 * event's callbackOrder. Events can be queued with PushEvent and are replayed one at a time in
 * OnEnable. Events reach back to the maze view through SendViewAction, which forwards to the
 * ViewAction subscriber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MazeEventManager : MonoBehaviour
{
    public class MazeEventType
    {
        public const int None = 0;
        
        public const int Angle = 1;
        
        public const int Death = 2;
        
        public const int Chest = 3;
        
        public const int Boss = 4;
        
        public const int GoToEntrance = 11;

        public const int CommonReward = 12;
    }
    
    [SerializeField]
    private MonoMazeEvnet mazeAngle;
    
    [SerializeField]
    private MonoMazeEvnet mazeReward;
    
    [SerializeField]
    private MonoMazeEvnet mazeDeath;
    
    /// <summary>
    /// Built on first use by RegisterEvent and maps event type ids to handlers.
    /// </summary>
    private Dictionary<int, IMazeEvent> mazeEvents;

    public Queue<int> eventQueue;

    public event Func<int, SimpleEventArgs, SimpleEventArgs> ViewAction;

    private void OnEnable()
    {
        // Only one queued event is run per enable; any others wait for later enables.
        if (this.eventQueue != null && this.eventQueue.Count > 0)
        {
            this.ExcuteMazeEvent(this.eventQueue.Dequeue(), null);
        }
    }

    public void PushEvent(int eventId)
    {
        if (this.eventQueue == null)
        {
            this.eventQueue = new Queue<int>();
        }
        this.eventQueue.Enqueue(eventId);
    }

    /// <summary>
    /// When the type has no entry, the callback still runs at once, so callers always get
    /// completion.
    /// </summary>
    public void ExcuteMazeEvent(int mazeType, SimpleEventArgs args = null, EventComplete callback = null)
    {
        if (this.mazeEvents == null)
        {
            this.RegisterEvent();
        }
        
        if (this.mazeEvents.ContainsKey(mazeType))
        {
            IMazeEvent vmt = this.mazeEvents[mazeType];

            int callbackOrder = vmt.callbackOrder;
            
            // Excute-type events receive the callback. Auto-type events do not, because the
            // manager calls it right after Trigger.
            if (callbackOrder == EventCallbackType.Excute) 
            {
                vmt.Callback = callback;
            }
            
            vmt.Trigger(this, args);
            
            if (callbackOrder == EventCallbackType.Auto && callback != null)
            {
                callback();
            }
        }
        else if (callback != null)
        {
            callback();
        }
    }
    
    private void RegisterEvent()
    {
        if (this.mazeEvents == null)
        {
            this.mazeEvents = new Dictionary<int, IMazeEvent>();
        }
        else
        {
            this.mazeEvents.Clear();
        }
        
        this.mazeEvents.Add(MazeEventType.Boss, new MazeBossEvent());
		this.mazeEvents.Add(MazeEventType.GoToEntrance, new MazeGoToEntrance());
        this.mazeEvents.Add(MazeEventType.CommonReward, new MazeCommonRewardEvent());
        // The prefab events are instantiated once here and reused on every trigger; Chest is
        // handled by the mazeReward prefab.
        this.mazeEvents.Add(MazeEventType.Chest, this.RegisterComonentEvent(this.mazeReward));
        this.mazeEvents.Add(MazeEventType.Angle, this.RegisterComonentEvent(this.mazeAngle));
        this.mazeEvents.Add(MazeEventType.Death, this.RegisterComonentEvent(this.mazeDeath));
    }

    private MonoMazeEvnet RegisterComonentEvent(MonoMazeEvnet prefab)
    {
        if (prefab != null)
        {
            // The copy becomes a child of this manager and stays inactive until its Trigger
            // activates it.
            MonoMazeEvnet me = NGUITools.AddChild(
                gameObject, prefab.gameObject).GetComponent<MonoMazeEvnet>();
            me.gameObject.SetActive(false);
            return me;
        }
        return null;
    }

    /// <summary>
    /// 设置不同迷宫事件对迷宫界面做出的响应
    /// </summary>
    /// <param name="actionType">Action type.</param>
    public SimpleEventArgs SendViewAction(int actionType, SimpleEventArgs args)
    {
        // With several handlers subscribed, a multicast Func returns only the last handler's
        // result.
        if (this.ViewAction != null)
        {
            return ViewAction(actionType, args);
        }
        return null;
    }
}
