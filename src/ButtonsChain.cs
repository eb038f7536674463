/*
 * Animates a strip of buttons that slides out of a clipped area and back along one of four
 * directions. Start finds the named child nodes, lays out the default buttons and builds a run of
 * chain tiles long enough for them. It then sets the clip rectangles, snaps the body to its closed
 * place and later calls Open. Each frame DoUpdate drives a four-state machine: a pending toggle
 * set by Switch (also fired by clicking the notice indicator) reverses the direction. DoOpen or
 * DoClose shifts the body by velocity times time, and UpdateTailPosition moves the notice
 * indicator by the same offset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ButtonsChain : MonoBehaviour
{
    /// <summary>
    /// Button tail sprite
    /// </summary>
    public GameObject ChainPrefab;
    /// <summary>
    /// Button head sprite.
    /// </summary>
    public GameObject[] DefaultButtonsPrefabs;
    /// <summary>
    /// Length of ButtonsChain's head which is never moved.
    /// </summary>
    public float HeadSpace;
    /// <summary>
    /// Length of ButtonsChain's tail which is never moved.
    /// </summary>
    public float TailSpace;
    /// Distance of two button center point
    public float ButtonsDistance;
    /// Buttons Expand direction
    public EExpandDirection ExpandDirection;
    /// if ButtonsChain will moved by a fixed velocity
    public bool IsFixedVelocity;
	/// <summary>
	/// Speed along the expand axis in local units per second, used only when IsFixedVelocity is
	/// set. CalculateVelocity turns 0 into 1 and a negative value into its magnitude.
	/// </summary>
	public float OpenVelocityOrTime;
	/// If ButtonsChain is fixed velocity, this value indicates rest length after closed
	public float RestLengthAfterClosed;
    public enum EExpandDirection { EED_East, EED_West, EED_North, EED_South };
    /// <summary>
    /// Opening and Closing move the body every frame until the timed move ends; Closed and Opened
    /// only wait for a pending switch.
    /// </summary>
    public enum EButtonsChainStatus { EBCS_Closed, EBCS_Opened, EBCS_Closing, EBCS_Opening };


    /// <summary>
    /// Child nodes resolved in Start from fixed path names under this object; each stays null if
    /// its path is absent.
    /// </summary>
    GameObject ClipPanel;
    GameObject ActiveBody;
    GameObject ChainsParentNode;
    GameObject AttachedButtonsParentNode;
    GameObject NoticeIndicator;

    /// <summary>
    /// Buttons in attach order; their count sets each new button's slot and the required chain
    /// length.
    /// </summary>
    List<GameObject> AttachedButtons;
    /// <summary>
    /// Tiles in creation order, each named by its index so the ChainLength setter can find the last
    /// ones by name.
    /// </summary>
    List<GameObject> Chains;

    //properties about animation control
	EButtonsChainStatus Status;
	/// <summary>
	/// Set by Switch and consumed by the next DoUpdate, which then reverses the state.
	/// </summary>
	bool bSwitch;

	/// <summary>
	/// Offset applied to the body in the latest DoOpen or DoClose; UpdateTailPosition adds it to
	/// the notice indicator so the tail keeps pace.
	/// </summary>
	Vector3 CrtMovement;
	Vector3 Velocity;
	/// <summary>
	/// Time the current move should take and time spent on it so far; the move ends once they meet.
	/// </summary>
	float DesiredMoveDuration;
	float CrtMoveDuration;

    void Start()
    {
        AttachedButtons = new List<GameObject>();
        Chains = new List<GameObject>();

        Transform clipPanelTrans = gameObject.transform.FindChild("__CLIP_PANEL");
        if (clipPanelTrans != null)
        {
            ClipPanel = clipPanelTrans.gameObject;
        }
        Transform bodyTrans = gameObject.transform.FindChild("__CLIP_PANEL/__BODY");
        if (bodyTrans != null)
        {
            ActiveBody = bodyTrans.gameObject;
        }

        Transform chainParentTrans = gameObject.transform.FindChild("__CLIP_PANEL/__BODY/__CHAINS");
        if (chainParentTrans != null)
        {
            ChainsParentNode = chainParentTrans.gameObject;
        }

        Transform attachedButtonParentTrans = gameObject.transform.FindChild("__CLIP_PANEL/__BODY/__ATTACHED_BUTTONS");
        if (attachedButtonParentTrans != null)
        {
            AttachedButtonsParentNode = attachedButtonParentTrans.gameObject;
        }

        Transform noticeIndicatorTrans = gameObject.transform.FindChild("__NOTICE_INDICATOR");
        if (noticeIndicatorTrans != null)
        {
            NoticeIndicator = noticeIndicatorTrans.gameObject;
        }
        UIEventListener.Get(NoticeIndicator).onClick = OnOpenButtonClicked;

        //generate default buttons
        foreach (GameObject DefaultButton in DefaultButtonsPrefabs)
        {
            if (DefaultButton != null)
            {
                GameObject btn = null;
                // Chains are composed once after the loop, so each default button skips
                // ComposeChains.
                AttachButtonPrefab(DefaultButton,ref btn,false);
            }
        }

        //Cmopose Chains
        ComposeChains();

        //update clip panel
        UpdateClipPanel();

		//enter button chain animation
		Status = EButtonsChainStatus.EBCS_Closing;
		// A huge step makes DoClose clamp to the whole move time, so the body jumps to its closed
		// place in one call and the state becomes Closed. For example, with a 2 s move, dt is cut
		// to 2 and the body moves back by Velocity times 2.
		DoUpdate (10000);
		// After the delay the chain opens with its normal animation.
		FPSDisplay.SetTimeout (1500, ()=>{
			Open();
		});
    }

	/// <summary>
	/// Advances the state machine by dt. A pending switch only changes the state in this call;
	/// movement in the new direction starts with the next one. The tail is updated after every
	/// Closing or Opening step; on a switching step CrtMovement was zeroed by Switch, so the tail
	/// does not move twice.
	/// </summary>
	void DoUpdate(float dt)
	{
		switch (Status)
		{
		case EButtonsChainStatus.EBCS_Closed:
			if (bSwitch)
			{
				Status = EButtonsChainStatus.EBCS_Opening;
				bSwitch = false;
			}
			break;
		case EButtonsChainStatus.EBCS_Closing:
			if (bSwitch)
			{
				Status = EButtonsChainStatus.EBCS_Opening;
				bSwitch = false;
			}
			else
			{
				DoClose(dt);
				if (IsAnimationFinished())
				{
					Status = EButtonsChainStatus.EBCS_Closed;
				}
			}
			UpdateTailPosition();
			break;
		case EButtonsChainStatus.EBCS_Opened:
			if (bSwitch)
			{
				Status = EButtonsChainStatus.EBCS_Closing;
				bSwitch = false;
			}
			break;
		case EButtonsChainStatus.EBCS_Opening:
			if (bSwitch)
			{
				Status = EButtonsChainStatus.EBCS_Closing;
				bSwitch = false;
			}
			else
			{
				DoOpen(dt);
				if (IsAnimationFinished())
				{
					Status = EButtonsChainStatus.EBCS_Opened;
				}
			}
			UpdateTailPosition();
			break;
		}
	}

    // Update is called once per frame
    void Update()
    {
		DoUpdate (Time.deltaTime);
    }

	/// <summary>
	/// animation trigger.
	/// </summary>
	public void Switch()
	{
		bSwitch = true;
		// When reversing mid-move with fixed velocity, the new move time is the full time minus
		// what is left of the current move, so the body returns over the distance already covered.
		// Example: full time 2, Desired 2, switched at Crt 0.5 gives 0.5; switched again 0.2 into
		// that gives 2 - 0.5 + 0.2 = 1.7, the rest of the original move. After a finished move Crt
		// equals Desired, which gives the full time again.
		if (IsFixedVelocity && CrtMoveDuration != 0)
		{
			DesiredMoveDuration = (ChainLength - RestLengthAfterClosed) / OpenVelocityOrTime - DesiredMoveDuration + CrtMoveDuration;
		}
		// Restart timing and clear the last offset so the switching frame's UpdateTailPosition
		// adds nothing.
		CrtMoveDuration = 0;
		CrtMovement.x = CrtMovement.y = 0;

	}

	/// <summary>
	/// Open this instance.
	/// </summary>
	public void Open()
	{
		// Ignored while already opened or opening, so repeated calls cannot reverse the chain;
		// Close mirrors this for the closed states.
		if (Status == EButtonsChainStatus.EBCS_Opened ||
		    Status == EButtonsChainStatus.EBCS_Opening)
			return;
		Switch ();
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		if (Status == EButtonsChainStatus.EBCS_Closed ||
		    Status == EButtonsChainStatus.EBCS_Closing)
			return;
		Switch ();
	}


    /// <summary>
    /// Attaches the button prefab.
    /// </summary>
    /// <param name="buttonPrefab">Button prefab.</param>
    /// <param name="bComposeChain">If set to <c>true</c> b compose chain.</param>
    public void AttachButtonPrefab(GameObject buttonPrefab, ref GameObject button, bool bComposeChain =  true)
    {
        //generate a new button
        int numberOfButton = AttachedButtons.Count;
        // The new instance is handed back through the ref parameter and parented under the
        // attached-buttons node.
        button = Instantiate(buttonPrefab) as GameObject;
        button.transform.parent = AttachedButtonsParentNode.transform;

        //compute local position
        float buttonBlank = HeadSpace + (numberOfButton+1) * ButtonsDistance;
        // Slot n (0-based) sits HeadSpace + (n+1) * ButtonsDistance from the origin along the
        // expand direction, at z -1. For example, HeadSpace 20, distance 50 and the third button
        // (n = 2) give 170, negated for West and South.
        Vector3 buttonPos = new Vector3(0, 0, -1);
        switch (ExpandDirection)
        {
            case EExpandDirection.EED_East:
                buttonPos.x = buttonBlank;
                break;
            case EExpandDirection.EED_West:
                buttonPos.x = - buttonBlank;
                break;
            case EExpandDirection.EED_North:
                buttonPos.y = buttonBlank;
                break;
            case EExpandDirection.EED_South:
                buttonPos.y = - buttonBlank;
                break;
        }

        //set transform
        button.transform.localPosition = buttonPos;
        button.transform.localScale = new Vector3(1, 1, 1);
        AttachedButtons.Add(button);

        UIButtonMessage buttonMsg = button.GetComponent<UIButtonMessage>();
        // Click handling is left to a UIButtonMessage if the prefab has one; otherwise clicks go
        // to the fallback OnButtonClicked.
        if (buttonMsg == null)
        {
            //attach event listener onto button
            UIEventListener listener = UIEventListener.Get(button);
            if (listener != null)
            {
                listener.onClick = OnButtonClicked;
            }
            else
            {
                Debug.LogError("The button" + button.name + " can not do any response because it doesn't include any event listener!");
            }
        }

        //compose Chains
        if (bComposeChain)
        {
            // Callers that add several buttons pass false and compose once afterwards.
            ComposeChains();
        }
    }

    /// <summary>
	/// Gets or changes the ButtonsChain's length.
	/// </summary>
	/// <value>ButtonsChain's identical length.</value>
	float ChainLength
	{
		// The length is the chain prefab's BoxCollider2D size on the expand axis times the number
		// of tiles.
		get
		{
			BoxCollider2D size = ChainPrefab.GetComponent<BoxCollider2D>();
			Vector2 chainSize = size.size;
			switch (ExpandDirection)
			{
			case EExpandDirection.EED_East:
			case EExpandDirection.EED_West:
				return chainSize.x * Chains.Count;
			case EExpandDirection.EED_North:
			case EExpandDirection.EED_South:
				return chainSize.y * Chains.Count;
			default:
				return 0;
			}
		}
		// Grows or shrinks the tile run from the tail position and moves the tail to the new end.
		// A value of 0 or less, or one equal to the current length, is ignored.
		set 
		{
			if (value <= 0)
			{
				return;
			}

			//cal duplicate size in local space based on diretion
			BoxCollider2D size = ChainPrefab.GetComponent<BoxCollider2D>();
			Vector2 chainSize = size.size;
			float myTargetLength = value;

			float sizeOnAxis = 0;
			Vector2 offset = new Vector2(0, 0);
			switch (ExpandDirection)
			{
			case EExpandDirection.EED_East:
				offset.x = chainSize.x;
				sizeOnAxis = chainSize.x;
				break;
			case EExpandDirection.EED_West:
				offset.x = - chainSize.x;
				sizeOnAxis = chainSize.x;
				break;
			case EExpandDirection.EED_North:
				offset.y = chainSize.y;
				sizeOnAxis = chainSize.y;
				break;
			case EExpandDirection.EED_South:
				offset.y = - chainSize.y;
				sizeOnAxis = chainSize.y;
				break;
			}
			int cIndex = Chains.Count;

			//calculate size
			float sizeChains = sizeOnAxis * cIndex;
			//identical size
			if (sizeChains == myTargetLength)
				return;

			bool expanded = (sizeChains < myTargetLength ? true:false);

			Vector3 pos;
			pos = new Vector3();
			GetTailPosition(ref pos);

			// Tiles are added one size at a time until the length reaches or passes the target, so
			// it may overshoot by less than one tile. For example, tile 32, 3 tiles (96) and
			// target 170 go 96, 128, 160, 192. Tiles are placed at z 0, then the tail gets the end
			// point with its own z back.
			if (expanded)
			{
				float zAxis = pos.z;
				pos.z = 0;
				while (sizeChains < myTargetLength)
				{
					GameObject chain = Instantiate(ChainPrefab) as GameObject;
					// Naming each tile by its index lets the shrink branch find the last ones.
					chain.name = "__CHAIN_" + (cIndex++);
					chain.transform.parent = ChainsParentNode.transform;
					chain.transform.localPosition = pos;
					chain.transform.localScale = new Vector3(1, 1 , 1);
					Chains.Add(chain);

					//move to next point
					pos.x += offset.x;
					pos.y += offset.y;

					//increase size
					sizeChains += sizeOnAxis;
				}
				pos.z = zAxis;
				SetTailPosition(pos);
			}
			else
			{
				// Only whole tiles are removed, so the length never drops below the target. For
				// example, 5 tiles of 32 (160) and target 100 leave an excess of 60; 1 tile is
				// removed and 128 remains.
				sizeChains -= myTargetLength;
				int delChains = (int) (sizeChains / sizeOnAxis);

				if (delChains > 0)
				{
					for (int i = 0; i < delChains; ++ i)
					{
						// Tiles are looked up by name from the highest index down, matching the
						// end of the Chains list removed next.
						Transform obsoleteChain = ChainsParentNode.transform.FindChild("__CHAIN_" + (cIndex - i - 1));
						if (obsoleteChain != null)
						{
							GameObject.Destroy(obsoleteChain.gameObject);
						}
					}
					Chains.RemoveRange(Chains.Count - delChains, delChains);

					// The tail steps back by the span of the removed tiles.
					pos.x -= delChains*offset.x;
					pos.y -= delChains*offset.y;
					SetTailPosition(pos);
				}
			}
		}
	}

    private void ComposeChains()
    {
        // Length covers head space, one distance per button and tail space; for example, 20 + 3 *
        // 50 + 30 = 200. The timing is recomputed afterwards because the move distance depends on
        // this length.
        float requiredLength = HeadSpace + AttachedButtons.Count * ButtonsDistance + TailSpace;
        //update Chain length
        ChainLength = requiredLength;

		CalculateVelocity ();
    }

    /// <summary>
    /// Gives all three panels the same NGUI clip rectangle (centre x, centre y, width, height). It
    /// is one screen in size, centred half a screen out in the expand direction, so it reaches one
    /// screen from the origin that way. For example, East on a 1280x720 screen gives (640, 0, 1280,
    /// 720).
    /// </summary>
    private void UpdateClipPanel()
    {
        UIPanel clipPanel = ClipPanel.GetComponent<UIPanel>();
        UIPanel buttonsPanel = AttachedButtonsParentNode.GetComponent<UIPanel>();
        UIPanel chainsPanel = ChainsParentNode.GetComponent<UIPanel>();

        int nScreenWidth = UIRoot.screenWidth;
        int nScreenHeight = UIRoot.screenHeight;

        Vector4 ClipRange = new Vector4();
        switch (ExpandDirection)
        {
            case EExpandDirection.EED_East:
                ClipRange = new Vector4(nScreenWidth/2, 0, nScreenWidth, nScreenHeight);
                break;
            case EExpandDirection.EED_West:
                ClipRange = new Vector4(-nScreenWidth/2, 0, nScreenWidth, nScreenHeight);
                break;
            case EExpandDirection.EED_North:
                ClipRange = new Vector4(0, nScreenHeight/2, nScreenWidth, nScreenHeight);
                break;
            case EExpandDirection.EED_South:
                ClipRange = new Vector4(0, -nScreenHeight/2, nScreenWidth, nScreenHeight);
                break;
        }

        if (clipPanel != null)
        {
            clipPanel.clipRange = ClipRange;
        }
        if (buttonsPanel != null)
        {
            buttonsPanel.clipRange = ClipRange;
        }
        if (chainsPanel != null)
        {
            chainsPanel.clipRange = ClipRange;
        }
    }

    /// <summary>
    /// The notice indicator's local position stands for the chain's tail end.
    /// </summary>
    private void GetTailPosition(ref Vector3 pos)
    {
        pos = NoticeIndicator.transform.localPosition;
    }


    private void SetTailPosition(Vector3 pos)
    {
        NoticeIndicator.transform.localPosition = pos;
    }

    /// <summary>
    /// responses to button's click
    /// </summary>
    /// <param name="obj">Object.</param>
    void OnButtonClicked(GameObject obj)
    {
        // Fallback for buttons without UIButtonMessage; it only logs.
        Debug.LogWarning("Button" + obj.name + " was clicked but haven't default response function!");
    }

    void OnOpenButtonClicked(GameObject obj)
    {
		// Clicking the notice indicator toggles direction without the Open/Close guards.
		Switch ();
    }

	/// <summary>
	/// Only fixed-velocity mode fills Velocity and DesiredMoveDuration; otherwise they keep their
	/// current values.
	/// </summary>
	void CalculateVelocity()
	{
		if (IsFixedVelocity)
		{
			if (OpenVelocityOrTime == 0)
			{
				OpenVelocityOrTime = 1;
			}
			else if (OpenVelocityOrTime < 0)
			{
				OpenVelocityOrTime = - OpenVelocityOrTime;
			}

			Velocity = new Vector3(0, 0, 0);
			switch (ExpandDirection)
			{
			case EExpandDirection.EED_East:
				Velocity.x = OpenVelocityOrTime;
				break;
			case EExpandDirection.EED_West:
				Velocity.x = - OpenVelocityOrTime;
				break;
			case EExpandDirection.EED_North:
				Velocity.y = OpenVelocityOrTime;
				break;
			case EExpandDirection.EED_South:
				Velocity.y = - OpenVelocityOrTime;
				break;
			}

			// Move time is the travelled part of the chain divided by speed; for example, length
			// 200, rest 40 and speed 80 give 2.
			float moveDistance = ChainLength - RestLengthAfterClosed;
			DesiredMoveDuration = moveDistance / OpenVelocityOrTime;
		}

		// Reset in either mode, so a recompose restarts timing.
		CrtMoveDuration = 0;
	}

	void DoOpen(float dt)
	{
		CrtMoveDuration += dt;
		// The last step is cut so the total time equals DesiredMoveDuration exactly. For example,
		// Desired 2, Crt 1.98 and dt 0.05 give Crt 2.03, then dt 0.02 and Crt 2.
		if (CrtMoveDuration > DesiredMoveDuration)
		{
			dt -= (CrtMoveDuration - DesiredMoveDuration);
			CrtMoveDuration = DesiredMoveDuration;
		}

		Vector3 move = Velocity * dt;

		//update Active body location
		ActiveBody.transform.localPosition += move;
		CrtMovement = move;
	}

	/// <summary>
	/// Mirror of DoOpen: moves the body against Velocity and records the negated offset.
	/// </summary>
	void DoClose(float dt)
	{
		CrtMoveDuration += dt;
		if (CrtMoveDuration > DesiredMoveDuration)
		{
			dt -= (CrtMoveDuration - DesiredMoveDuration);
			CrtMoveDuration = DesiredMoveDuration;
		}

		Vector3 move = Velocity * dt;

		//update Active body location
		ActiveBody.transform.localPosition -= move;
		CrtMovement = - move;
	}

	/// <summary>
	/// True once elapsed time reaches the target, so a target of 0 or less ends a move on its first
	/// step.
	/// </summary>
	bool IsAnimationFinished()
	{
		return DesiredMoveDuration <= CrtMoveDuration;
	}

	void UpdateTailPosition()
	{
		// Skipped when nothing moved, such as on a switching frame.
		if (CrtMovement.x != 0 || CrtMovement.y != 0)
		{
			Vector3 current;
			current = new Vector3();
			GetTailPosition(ref current);

			SetTailPosition(current + CrtMovement);
		}
	}
}
