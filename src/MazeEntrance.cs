/*
 * Maze entrance screen. It sets the background when enabled, and locks or unlocks the golden and
 * silver rooms from the access values in a MazeEntranceVO. It raises OnRoomSelected with the
 * room's type value when a room is clicked. SetContent is the entry point that feeds it data.
 */
using System;
using UnityEngine;

public class MazeEntrance : MonoBehaviour, IMazeContent
{
    [SerializeField]
    private GameObject go_goldenRoom;
    
    [SerializeField]
    private GameObject go_silverRoom;
    
    [SerializeField]
    private GameObject go_goldLocker;
    
    [SerializeField]
    private GameObject go_silverLocker;

    /// <summary>
    /// Raised with MazeType.Golden (1) or MazeType.Silver (2); nothing happens when there are no
    /// subscribers.
    /// </summary>
    public event Action<int> OnRoomSelected;
    
    public class MazeType
    {
        public const int Golden = 1;
        
        public const int Silver = 2;
    }
    
    private void OnEnable()
    {
        MainContainer.SetBackground("Bg/bg_ota");
    }
    
    private void SetEntranceContent(MazeEntranceVO entranceVO)
    {
        this.CheckAllRoom(entranceVO.map.gold.access, entranceVO.map.silver.access);
    }
    
    private void Start()
    {
        this.RegisterBtnEvent();
    }
    
    private void RegisterBtnEvent()
    {
        UIEventListener.VoidDelegate onClick1 = delegate (GameObject go)
        {
            // The literal 1 matches MazeType.Golden; the silver handler below passes 2
            // (MazeType.Silver).
            this.MazeSelected(1);
        };
        
        UIEventListener.Get(this.go_goldenRoom).onClick = onClick1;

        UIEventListener.VoidDelegate onClick2 = delegate (GameObject go)
        {
            this.MazeSelected(2);
        };

        UIEventListener.Get(this.go_silverRoom).onClick = onClick2;
    }
    
    public void SetContent(BaseVO vo)
    {
        // The VO must be a MazeEntranceVO with a map holding both gold and silver entries.
        this.SetEntranceContent(vo as MazeEntranceVO);
    }

    private void MazeSelected(int mazetype)
    {
        if (this.OnRoomSelected != null)
        {
            this.OnRoomSelected(mazetype);
        }
    }
    
    private void CheckAllRoom(int goldStatus, int silverStatus)
    {
        this.CheckRoomStatus(this.go_goldenRoom, this.go_goldLocker, goldStatus);
        this.CheckRoomStatus(this.go_silverRoom, this.go_silverLocker, silverStatus);
    }

    private void CheckRoomStatus(GameObject door, GameObject locker, int status)
    {
        // Access above zero opens the room: its collider takes clicks and the locker is hidden.
        // Zero or below disables the collider, so clicks do nothing, and shows the locker.
        bool flag = status > 0;
        door.GetComponent<BoxCollider>().enabled = flag;
        locker.SetActive(!flag);
    }
}
