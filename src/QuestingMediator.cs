/*
 * Runs one step of a quest as a small state machine. "enterQuest" stores the quest and sets
 * readyExplore, "quest_beginWalk" sends QuestProxy.Move and locks touch, and "moveReply" keeps the
 * answer and hands it to the view. The view's events StopWalk, EndItemAnim, EndBossAppear and
 * EndStageComplete then carry the drops, a boss and a stage completion in that order. EndOneStep
 * ends each path, unlocking touch and returning to readyExplore.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The questing module (quest, city event or world boss): enters the quest ("enterQuest"), shows each step's
 * answer ("moveReply") and plays the step's drops on QuestingView, then waits for the next step ("quest_beginWalk").
 */
public class QuestingMediator : GameModuleMediator
{
	new public const string NAME = "QuestingMediator";

	public enum QuestingState
	{
		readyExplore,
		moving,
		dropItem,
		bossAppear,
		stageComplete,
	}
	private QuestingState state_;
	private QuestEnterVO enterData;
	private QuestMoveVO moveData;
	/// <summary>
	/// Progress in percent before the current step, used to see a step cross 100.
	/// </summary>
	private int lastProgress;

	public QuestingMediator(QuestingView view) : base(NAME, view)
	{
		view.onViewEvent = OnViewEvent;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> notifications = base.ListNotificationInterests();
		notifications.Add("enterQuest");
		notifications.Add("moveReply");
		notifications.Add("quest_beginWalk");
		notifications.Add("useItemComplete");

		return notifications;
	}

	public override string GetModuleName()
	{
		return NameHelper.module_questing;
	}

	/** the kind of the quest entered last (ItemProxy tells the server where an item was used) */
	public QuestType GetCurQuestType()
	{
		return enterData != null ? enterData.questType : QuestType.quest;
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.HideSideBar(true);
		MainContainer.SetBackground(null);
		questingView.StartCoroutine(OnRealSwitchedIn());
	}

	public override void OnModuleSwitchedOut()
	{
		MainContainer.DisableTouch(false);
		MainContainer.SetCameraBackGround(UnityEngine.Color.black);
	}

	public override void OnModulePopup()
	{
		questingView.WillExitQuest();
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "useItemComplete":
				if (isActive && isPeek())
				{
					questingView.RefreshPlayerInfo();
				}
				break;

			case "enterQuest":
				QuestEnterVO enter = notification.Body as QuestEnterVO;
				questingView.SetContent(enter);
				// On an error code the view still gets the answer so it can show it, but the
				// stored quest and state stay as they were.
				if (enter.logicCode != default(ELogicCode))
				{
					break; // the city event has ended or is hidden: the view tells it
				}

				enterData = enter;
				moveData = null;
				lastProgress = enter.progress;
				state_ = QuestingState.readyExplore;
				if (!isActive)
				{
					Push(false);
				}
				break;

			case "quest_beginWalk":
				// A walk starts only from readyExplore with a quest entered, so repeated requests
				// during a step send no second Move.
				if (state_ != QuestingState.readyExplore || enterData == null)
				{
					break; // a step is under way
				}
				state_ = QuestingState.moving;
				questingView.PlayAniBgShake(0);
				MainContainer.HideSideBar(false);
				MainContainer.DisableTouch(true);
				(Facade.RetrieveProxy("QuestProxy") as QuestProxy).Move(enterData.id, enterData.questType);
				break;

			case "moveReply":
				// moveData is cleared only by EndOneStep and enterQuest, so only the first answer
				// of a step is used.
				if (moveData != null)
				{
					break; // the answer of this step came already
				}

				QuestMoveVO body = notification.Body as QuestMoveVO;
				// A failed move ends the step at once, without drops.
				if (!body.success)
				{
					questingView.StopAniBgShake();
					EndOneStep();
					break;
				}

				moveData = body;
				state_ = QuestingState.moving;
				questingView.SetContent(moveData);
				break;
		}
	}

	public IEnumerator OnRealSwitchedIn()
	{
		yield return null;
		MainContainer.MoveUpSideBar(MenuHelper.module_menu_questing);

		SoundHelper.PlayBG("AMB/Quest/Mountain", true, (int)SoundHelper.GroupAction.REPLACE);

		questingView.RefreshPlayerInfo();
		// If the state is still stageComplete on coming back, the step is ended here.
		if (state_ == QuestingState.stageComplete)
		{
			OnViewEvent("EndStageComplete");
		}
	}

	public void OnViewEvent(string e)
	{
		switch (e)
		{
			case "StopWalk":
				state_ = QuestingState.dropItem;
				if (moveData != null)
				{
					questingView.SetDelayInfo(moveData);
				}
				questingView.PlayItemAnim();
				break;

			case "EndItemAnim":
				MainContainer.DisableTouch(false);
				if (GetCurQuestType() == QuestType.cityEvent)
				{
					questingView.UpdateCityEventNewGrade();
				}

				if (moveData != null && moveData.boss != null)
				{
					state_ = QuestingState.bossAppear;
					questingView.ShowBossAppear(moveData.boss);
					break; // the boss waits in the boss list
				}
				OnViewEvent("EndBossAppear");
				break;

			case "EndBossAppear":
				// Without an answer the old progress is reused, which can never count as a
				// completion.
				int progress = moveData != null ? moveData.progress : lastProgress;
				// Completion fires once, on crossing 100: 90 then 100 plays it, while 100 then 100
				// does not.
				if (lastProgress < 100 && progress >= 100)
				{
					lastProgress = progress;
					state_ = QuestingState.stageComplete;
					questingView.PlayStageComplete();
				}
				else
				{
					lastProgress = progress;
					EndOneStep();
				}
				break;

			case "EndStageComplete":
			case "CloseNpcDialog":
			case "OnFadeOutEnd":
				EndOneStep();
				break;
		}
	}

	private void EndOneStep()
	{
		// Clearing moveData lets the next step's moveReply through.
		state_ = QuestingState.readyExplore;
		moveData = null;

		MainContainer.DisableTouch(false);
		MainContainer.MoveUpSideBar(MenuHelper.module_menu_questing);
	}

	public QuestingView questingView
	{
		get
		{
			return ViewComponent as QuestingView;
		}
	}
}
