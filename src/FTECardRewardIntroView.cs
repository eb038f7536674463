/*
 * Shows one reward card in the first-time flow: Start looks up a fixed deck item and SetCard
 * builds or reuses a single card under CardRoot. Clicking the card can open its detail module, and
 * Release hides the view and raises ResourceReleaseHandle with the game object as sender.
 */
using UnityEngine;
public class FTECardRewardIntroView : MonoBehaviour {
	public CardSimple CardPrefab;
	public FTECardRewardIntroViewTrigger ContinueButton;
	public GameObject CardRoot;
	CardSimple Card;
	DeckItemVO CardVO;

    public event System.EventHandler<SimpleEventArgs> ResourceReleaseHandle;

	void Awake()
	{
	}
	// Use this for initialization
	void Start () {
		DeckItemVO vo = GDSProxy.Instance.gds_GetDeckItemVO(92);
		SetCard (vo);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void SetCard(DeckItemVO vo)
	{
		// The card is instantiated only on the first call; later calls just replace its content
		// and stored item.
		if(Card == null)
		{
			Card =  GameObject.Instantiate(CardPrefab) as CardSimple;
			Card.transform.parent = CardRoot.transform;
			Card.transform.localPosition = new Vector3 (0,0,-1);
			Card.transform.localScale = Vector3.one;
		}
		
		Card.SetContent(vo);
		CardVO = vo;
	}
	
	void OnCardClick(object obj,System.EventArgs arg)
	{
		if(Card != null && CardVO != null)
		{
			ApplicationFacade.Instance.SendNotification("module_card_detail",CardVO);
		}
	}
	
	//回收资源
	public void Release()
	{
		gameObject.SetActive(false);
		if(ResourceReleaseHandle != null)
		{
			ResourceReleaseHandle(gameObject,null);
		}
	}
}
