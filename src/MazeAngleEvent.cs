/*
 * Maze angle event. When triggered, it shows a picture and a message and moves the sidebar down.
 * On click it hides itself, runs the common-reward event with the args it was triggered with,
 * queues a return to the entrance, and then calls the callback it was given. It tells the maze
 * view about the top bar through the manager's Angle view action.
 */
using UnityEngine;

public sealed class MazeAngleEvent : MonoMazeEvnet
{
    [SerializeField]
    private OTA_UITexture ota_pic;
    
    [SerializeField]
    private GameObject go_message;
    
    [SerializeField]
    private UILabel lab_content;
    
    [SerializeField]
    private UITweener[] tweens;

    private SimpleEventArgs args;
    
    /// <summary>
    /// Resource id passed to SetBossRes as a string.
    /// </summary>
    private readonly int anglePicId = 1036;

    /// <summary>
    /// Returns Excute, so the manager stores the callback here and OnClick calls it instead of the
    /// manager.
    /// </summary>
    public override int callbackOrder
    {
        get
        {
            return 1;
        }
    }
    
    protected override void Excute(MazeEventManager eventManager, SimpleEventArgs args)
    {
        // Kept so that OnClick can pass the same drop data on to the common-reward event.
        this.args = args;
        this.FadeIn();
        MainContainer.MoveDownSidebar(null);
        this.SetMessage(DataStr.getString("destiny.Information.Vambrael01"));
    }

    private void FadeOut()
    {
        base.gameObject.SetActive(false);
        this.MoveUpTopBar(false);
    }

    private void FadeIn()
    {
        base.gameObject.SetActive(true);
        this.SetAngleTexture();
        this.MoveUpTopBar(true);
    }

    private void MoveUpTopBar(bool up)
    {
        if (this.eventManager != null)
        {
            this.eventManager.SendViewAction(MazeEventManager.MazeEventType.Angle, new SimpleEventArgs(up));
        }
    }

    private void SetMessage(string msg)
    {
        this.lab_content.text = msg;
    }
    
    private bool PicShowIn()
    {
        if (this.ota_pic == null)
        {
            return false;
        }
        return true;
    }
    
	private void SetAngleTexture()
	{
		this.ota_pic.SetBossRes(anglePicId.ToString(), AssetPoolId.DEFAULT);
	}

    private void OnClick()
    {
        this.FadeOut();

        // Assumes Trigger already set eventManager; the reward event runs at once.
        this.eventManager.ExcuteMazeEvent(MazeEventManager.MazeEventType.CommonReward, args);

        // Only queued; the manager runs it the next time its OnEnable finds the queue non-empty.
        this.eventManager.PushEvent(MazeEventManager.MazeEventType.GoToEntrance);

        if (this.Callback != null)
        {
            this.Callback();
        }
    }
}
