/*
 * Steps through the opening storyboard pages before the faction choice. Each "module_story_board"
 * notification carries a page index. The page's background path and string id come from the table
 * for the current FTEProxy.factionID. A view click first finishes the page text. The next click
 * pops this page and requests the next one, and after the last page it sends "module_faction".
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class StoryBoardMediator : ModuleMediator
{

	public new const string NAME = "StoryBoardMediator";

    /// <summary>
    /// Each row holds a background resource path at [0] and a dialog string id at [1].
    /// </summary>
    public static string[][] storyData1 = 
    {
        new string[] {"FTE/Storyboard_3", "faction1.story1"},
        new string[] {"FTE/Storyboard_1", "faction1.story2"},
        new string[] {"FTE/Storyboard_2", "faction1.story3"},
    };

    public static string[][] storyData2 = 
    {
        new string[] {"FTE/Storyboard_3", "faction1.story1"},
        new string[] {"FTE/Storyboard_1", "faction1.story2"},
        new string[] {"FTE/Storyboard_2", "faction1.story3"},
    };

    /// <summary>
    /// Keyed by faction number as a string, "1" or "2"; any other FTEProxy.factionID makes the
    /// lookup throw.
    /// </summary>
    public Dictionary<string, string[][]> storyData;
    public int currStory = 0;

	public StoryBoardMediator( StoryBoardView view )
		: base( NAME, view )
	{
        Dictionary<string, string[][]> temp = new Dictionary<string, string[][]>();
        temp.Add("1", storyData1);
        temp.Add("2", storyData2);
        storyData = temp;

        view.nextHandler = OnNextStory;
	}
		
	override public void OnRegister()
	{
		base.OnRegister();
	}

	override public IList<string> ListNotificationInterests()
	{
		var list = base.ListNotificationInterests();
		list.Add( "module_story_board" );
		return list;
	}

	override public string GetModuleName()
	{
		return "module_story_board";
	}


	override public void OnModuleSwitchedIn()
	{
        MainContainer.HideSideBar(true);
        
        SoundHelper.StopBG();
	}


	override public void OnModuleSwitchedOut()
	{
	}

	override public void HandleNotification( INotification notification )
	{
		base.HandleNotification( notification );

		switch (notification.Name)
		{
			case "module_story_board":
				Push();

                // The body must be a boxed int page index.
                currStory = (int)notification.Body;

                string[][] temp = storyData[FTEProxy.factionID.ToString()];

                // Only page 0 plays the dialog's entry animation.
                storyBoardView.SetContent(temp[currStory][1], currStory == 0);
                MainContainer.SetBackground(temp[currStory][0]);

                FTEProxy fte = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
                // Logs steps 10, 20 and 30 for pages 0 to 2; for example, page 1 logs "20".
                fte.SendBiStepLog("0", ((currStory + 1) * 10).ToString());
				break;
		}
	}

	public StoryBoardView storyBoardView{ get { return (ViewComponent as StoryBoardView); } }

    public void OnNextStory(GameObject obj)
    {
        // The first click completes the text, and only a click on finished text moves on.
        if(!storyBoardView.innerDialog.msgContent.IsFinished())
        {
            storyBoardView.innerDialog.msgContent.Finish();
            return;
        }
        
        currStory++;
        string[][] temp = storyData[FTEProxy.factionID.ToString()];
        // With three pages, index 3 ends the story and moves to faction choice.
        if (currStory >= temp.Length)
        {
            SendNotification("module_faction");
            return;
        }

        // The current page is popped before the next is requested, and HandleNotification pushes
        // again for it.
        Pop(true);
        SendNotification("module_story_board", currStory);
    }
}
