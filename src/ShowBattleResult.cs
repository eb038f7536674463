/*
 * Plays the victory or defeat banner after a battle and offers save, replay and exit buttons.
 * SetContent picks the wing texture and hides the buttons, and MoveIn reveals them partway through
 * the entry animation. MoveOut plays the leave animation and is given the event to raise. Without
 * replay, the banner leaves on its own with onExitHandler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrivetorLab;
using System;
using PrideRo;

/// <summary>
/// 战斗结果界面控制脚本
/// 战斗后效果提示胜利或失败, 可保存战报入口。
/// </summary>
public class ShowBattleResult : MonoBehaviour
{
	public EXT_UITexture ut_wingLeft = null;	// 左面贴图
	public EXT_UITexture ut_wingRight = null;	// 右面贴图
	public EXT_UITexture ut_victory = null;		// 新手引导中显示胜利的UI结果(不是通过战斗得到的)
	public EXT_UITexture ut_defeated = null;		// 新手引导中显示失败的UI结果(不是通过战斗得到的)
	
	public GameObject go_victory = null;		// 主胜利节点
	public GameObject go_defeated = null;	// 主失败节点
	public GameObject go_save = null;			// 保存战报入口
	public GameObject go_replay = null;		// 回放入口
	public GameObject go_exit = null;			// 退出战斗界面入口

    public Animation anim;

    public event EventHandler<SimpleEventArgs> onSaveHandler;
    public event EventHandler<SimpleEventArgs> onReplayHandler;
    public event EventHandler<SimpleEventArgs> onExitHandler;

	void Start()
	{
        UIEventListener.Get(this.go_save).onClick += this.OnClickSave;
        UIEventListener.Get(this.go_replay).onClick += this.OnClickReplay;
        UIEventListener.Get(this.go_exit).onClick += this.OnClickExit;
	}

    /// <summary>
    /// Releases the wing textures that SetContent loaded, each time the banner is disabled.
    /// </summary>
    void OnDisable()
    {
        TextureHelper.UnloadTexture(this.ut_wingLeft);
        TextureHelper.UnloadTexture(this.ut_wingRight);
    }

	// bCanSave : 是否可以保存战报
	public void SetContent(bool bWin = true, bool bCanReplay = true, bool bCanSave = true)
	{
        this.gameObject.SetActive(true);

        // Both wings use the same texture: the coloured one on a win and the grey one otherwise.
        string wingUIPath = (bWin) ? "UI/wing" : "UI/wing_gray";	// が成功ならpngのパスを指定
        TextureHelper.SetTexture(this.ut_wingLeft, TextureManager.Instance.GetTexture(wingUIPath), true);
        TextureHelper.SetTexture(this.ut_wingRight, TextureManager.Instance.GetTexture(wingUIPath), true);
        this.go_victory.SetActive(bWin);
        this.go_defeated.SetActive(!bWin);
        // The buttons stay hidden until MoveIn shows them 0.4 s into the entry animation.
        this.go_save.SetActive(false);
        this.go_replay.SetActive(false);
        this.go_exit.SetActive(false);

        this.StartCoroutine(this.MoveIn(bCanReplay, bCanSave));
	}

    IEnumerator MoveIn(bool bCanReplay, bool bCanSave)
    {
        this.anim.Play("BattleReulstAnim");
        yield return new WaitForSeconds(0.4f);
        // Save needs replay allowed, save allowed and feature 108 on. Replay and exit follow
        // bCanReplay alone.
        this.go_save.SetActive(bCanReplay && bCanSave && ApplicationVO.IsFeatureOn(108));
        this.go_replay.SetActive(bCanReplay);
        this.go_exit.SetActive(bCanReplay);

        yield return new WaitForSeconds(2.1f);

        // Without replay no buttons are shown, so 2.1 s later the banner leaves on its own with
        // the exit event.
        if (!bCanReplay)
        {
            this.StartCoroutine(this.MoveOut(this.onExitHandler));
        }
    }

    /// <summary>
    /// Shared by replay, exit and the automatic close. The handler passed in decides which event is
    /// raised, and it is called with null event arguments.
    /// </summary>
    IEnumerator MoveOut(EventHandler<SimpleEventArgs> handler)
    {
        this.anim.Play("BattleResultLeaveAnim");
        this.go_save.SetActive(false);
        this.go_replay.SetActive(false);
        this.go_exit.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        this.gameObject.SetActive(false);

        if (handler != null)
            handler(this, null);
    }

	/// <summary>
	/// ボタンが押された時に呼ばれるメソッド。
	/// </summary>
	/// <param name='go'>
	/// 押されたボタンのGameObject。
	/// </param>
    private void OnClickSave(GameObject go)
    {
        if (this.onSaveHandler != null)
            this.onSaveHandler(this, null);
    }

    private void OnClickReplay(GameObject go)
    {
        this.StartCoroutine(this.MoveOut(this.onReplayHandler));
    }

    private void OnClickExit(GameObject go)
    {
        this.StartCoroutine(this.MoveOut(this.onExitHandler));
    }
}
