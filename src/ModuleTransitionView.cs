/*
 * Shows a full-screen transition texture that slides in from a random corner. A single shared
 * instance is created on first use under the main root panel from a prefab, and it is moved in
 * front of the view or far off screen.
 */
using UnityEngine;
using DG.Tweening;

public class ModuleTransitionView : MonoBehaviour
{
	private readonly Vector3 POSITION_SHOW = new Vector3(0f, 0f, -500f);
	private readonly Vector3 POSITION_HIDEN = new Vector3(9999f, 9999f, -500f);

	private UITexture m_transitionTex;

	public static void Show(bool _show)
	{
		if (m_instance == null)
		{
			m_instance = MainContainer._instance.RootPanel.gameObject.AddChild<ModuleTransitionView>("Prefabs/ModuleTransitionView");
		}
		m_instance.ShowTransition(_show);
	}

	private void Awake()
	{
		m_transitionTex = transform.Find ("Texture").GetComponent<UITexture> ();
	}

	private void ShowTransition(bool _show)
	{
        // Random.Range(0, 2) gives 0 or 1, so the start is x 1500 or -1500 and y 1000 or -1000,
        // one of the four corners.
        m_transitionTex.transform.localPosition = new Vector3( 1500 - Random.Range(0,2)* 3000, 1000 - Random.Range(0, 2) * 2000, 0f);
		transform.localPosition = _show ? POSITION_SHOW : POSITION_HIDEN;
        Move(m_transitionTex.transform.localPosition, Vector3.zero);
	}

	private void HideTransition()
	{
		Move(m_transitionTex.transform.localPosition, Vector3.zero);
	}

	private void Move(Vector3 _startPos, Vector3 _endPos)
	{
		// Moves the texture from the start position to the end position over 0.3 seconds.
		DoTweenHelper.To (()=>
		{
			return _startPos;
		}, (_newPos)=>
		{
            m_transitionTex.transform.localPosition = _newPos;
		}, _endPos, 0.30f);
	}

	private static ModuleTransitionView m_instance;
}
