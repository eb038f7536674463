/*
 * Maze death event. When triggered, it shows a picture and a message, raises the top bar and hides
 * the door through manager view actions. A click plays the blade and mask effects. When the mask
 * tween finishes, it asks the view for the chest, hides itself one frame later, restores the top
 * bar and door, and calls its callback.
 */
using System.Collections;
using UnityEngine;

public class MazeDeathEvent : MonoMazeEvnet
{
    [SerializeField]
    private UILabel lab_msg;
    
    [SerializeField]
    private OTA_UITexture ota_deathPic;
    
    [SerializeField]
    private GameObject go_msg;
    
    [SerializeField]
    private Ext_UITextureAnimation ani_blade;

    [SerializeField]
    private TweenAlpha tween_blade;
    
    [SerializeField]
    private TweenAlpha tween_mask;

    private readonly int DeathPicId = 4457;
    
    private readonly float waitSeconds = 2.0f;

    /// <summary>
    /// Returns Excute, so the callback set by the manager is called from IE_Finished, not right
    /// after Trigger.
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
        // The end of the mask tween is the only thing that finishes this event.
        this.tween_mask.onFinished = this.OnTweenFinished;
        // Starts with the blade and mask inactive and no message.
        this.DefautlView();
    }
    
    protected override void Excute(MazeEventManager eventManager, SimpleEventArgs args)
    {
        // Keeps the mask hidden until the click, so its finish handler cannot fire before the
        // effect plays.
        this.tween_mask.gameObject.SetActive(false);
        this.MoveUpTopBar(true);
        this.SetDeathTexture();
        this.SetMessage(DataStr.getString("destiny.Information.Hel01"));
        this.HideDoor(true);
    }

    private void SetMessage(string msg)
    {
        // A null or empty message hides the message box as well as clearing the label.
        bool flag = !string.IsNullOrEmpty(msg);
        this.go_msg.SetActive(flag);
        this.lab_msg.text = msg;
    }

    private void PlayDeathEff()
    {
        // Clearing the message first removes the text while the effect plays.
        this.SetMessage(null);
        this.DeathEffect(true);
    }
        
    private void DeathEffect(bool play)
    {
        this.ani_blade.gameObject.SetActive(play);
        this.tween_mask.gameObject.SetActive(play);

        // Both tweens are reset before playing, so repeated triggers start from the beginning.
        this.ani_blade.Play(true);
        this.tween_blade.ResetToBegin();
        this.tween_blade.Play(true);
        this.tween_mask.ResetToBegin();
        this.tween_mask.Play(true);
    }
    
    private void DefautlView()
    {
        this.DeathEffect(false);
        this.SetMessage(null);
    }
    
    private void OnTweenFinished(Object obj)
    {
        StartCoroutine(this.IE_Finished());
    }

    private IEnumerator IE_Finished()
    {
        // Requests the chest response from the view at once, then waits one frame before this
        // object is hidden.
        this.eventManager.SendViewAction(MazeEventManager.MazeEventType.Chest, null);
        yield return null;
        base.gameObject.SetActive(false);
        this.MoveUpTopBar(false);
        this.HideDoor(false);
        if (this.Callback != null)
        {
            this.Callback();
        }
    }
    
	private void SetDeathTexture()
	{
		ota_deathPic.SetBossRes(DeathPicId.ToString(), AssetPoolId.DEFAULT);
	}

    private void MoveUpTopBar(bool up)
    {
        if (this.eventManager != null)
        {
            this.eventManager.SendViewAction(MazeEventManager.MazeEventType.Angle, new SimpleEventArgs(up));
        }
    }
    
    private void HideDoor(bool hide)
    {
        // Sends the Death view action with a bool: true hides the door, false shows it again.
        this.eventManager.SendViewAction(MazeEventManager.MazeEventType.Death, new SimpleEventArgs(hide));
    }
    
    private void OnClick()
    {
        this.PlayDeathEff();
    }
}
