/*
 * Keeps a carousel of FestivalGroup rows at fixed local x positions. groupL holds the last round
 * as a small row at -290, groupC is the current full-size row at 0, groupR is the next small row
 * at 290, and groupD slides out toward -700. SetContent places the rows for new info, and Flip
 * plays the draw on the centre row. Round shifts every row one slot left, spawns a new row at 700
 * that slides in to POS_R, and rotates the references to match.
 */
using System.Collections;
using UnityEngine;

public class FestivalDraw : MonoBehaviour
{
	[Header("Prefab")]
	public FestivalGroup groupPrefab;

	private FestivalGroup groupD;
	private FestivalGroup groupL;
	private FestivalGroup groupC;
	private FestivalGroup groupR;

	[Header("Points")]
	public Vector3 POS_D = new Vector3(-700f, 0f, 0f);
	public Vector3 POS_L = new Vector3(-290f, 0f, 0f);
	public Vector3 POS_C = new Vector3(0f, 0f, 0f);
	public Vector3 POS_R = new Vector3(290f, 0f, 0f);
	public Vector3 POS_N = new Vector3(700f, 0f, 0f);

	public void SetContent(FestivalInfoVO vo)
	{
		// A row still leaving from the previous Round is destroyed before the layout is rebuilt.
		if(groupD != null)
		{
			Destroy(groupD.gameObject);
		}

		// The left row is built only when last-round states exist; otherwise any existing groupL
		// is left untouched.
		if(vo.lastStates != null && vo.lastStates.Length > 0)
		{
			groupL = groupL ?? Instantiate(groupPrefab) as FestivalGroup;
			groupL.transform.parent = transform;
			groupL.transform.localPosition = POS_L;
			groupL.transform.localScale = Vector3.one;

			groupL.SetContentSmall(vo.lastStates);
			// Stops tweens still running on the row and its children so they do not override the
			// placement above.
			iTween.Stop(groupL.gameObject, true);
		}

		groupC = groupC ?? Instantiate(groupPrefab) as FestivalGroup;
		groupC.transform.parent = transform;
		groupC.transform.localPosition = POS_C;
		groupC.transform.localScale = Vector3.one;

		groupC.SetContentNormal();
		iTween.Stop(groupC.gameObject, true);

		groupR = groupR ?? Instantiate(groupPrefab) as FestivalGroup;
		groupR.transform.parent = transform;
		groupR.transform.localPosition = POS_R;
		groupR.transform.localScale = Vector3.one;

		groupR.SetContentSmall();
		iTween.Stop(groupR.gameObject, true);
	}

	/// Req回包调用
	public void Flip(FestivalFlipVO vo)
	{
		groupC.Flip(vo.states, vo.select);

		// The fire-ball clip named after the selected index plays only when an Animation component
		// is present, after a 0.275 s wait and at 1.4 times speed.
		if(animation != null)
		{
			StartCoroutine(BeginAccumulate(vo.select));
		}
	}

	public void Round()
	{
		if(groupL != null)
		{
			groupL.MoveToDes(POS_D);
		}
		if(groupC != null)
		{
			groupC.MoveToSmall(POS_L);
		}
		if(groupR != null)
		{
			groupR.MoveToNor(POS_C);
		}

		var prefab = Instantiate(groupPrefab) as FestivalGroup;
		prefab.transform.parent = transform;
		prefab.transform.localPosition = POS_N;
		prefab.transform.localScale = Vector3.one;

		prefab.SetContentSmall();
		prefab.MoveToSmall(POS_R);

		// move to end
		groupD = groupL;
		// move to small
		groupL = groupC;
		// move to normal
		groupC = groupR;
		// new small
		groupR = prefab;
	}

	private IEnumerator BeginAccumulate(int index)
	{
		// 威力加持 0.275s
		yield return new WaitForSeconds(0.275f);

		animation["fire_ball_move_" + index].speed = 1.4f;
		animation.Play("fire_ball_move_" + index);
	}
}
