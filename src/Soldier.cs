/*
 * One card slot in an army battle. Awake puts a Card under go_card, and SetContent shows or hides
 * it and applies the PvP speed to the slot's animations. Move highlights the slot and plays a
 * raise animation; OnMoveEnd clears the highlight.
 */
using UnityEngine;
using PrideRo;

public class Soldier : MonoBehaviour {

    Card card;
    public Card cardPrefab;
    public GameObject go_card;
    public ArmyCardVO data;
    public UISlicedSprite go_light;

    public Animation animation;
    
    void Awake() {
        this.card = Instantiate(cardPrefab) as Card;
        this.card.transform.parent = go_card.transform;
        this.card.transform.localPosition = new Vector3(0, 0, 0);
        this.card.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnEnable() {
        go_light.gameObject.SetActive(false);
    }
    
    public void HighLight(bool flag) {
        go_light.gameObject.SetActive(flag);
    }
    
    public void SetContent(ArmyCardVO vo, string actor) {
        data = vo;
        HighLight(false);
        
        // A null card leaves an empty slot: the card is hidden and data stays null.
        if (vo == null) {
            // empty soldier
            card.gameObject.SetActive(false);
        }
        else {
            this.card.gameObject.SetActive(true);
            this.card.SetContent(vo);
        }
        UpdateAnimtaionSpeed();
    }
    
    public void Move( string actor, bool quickMove ) {
        
        // Quick moves are yellow; otherwise "self" is green and any other actor red. Quick moves
        // use the short raise animation, others the _Long one.
        if( quickMove ) {
            this.go_light.color = Color.yellow;
        } else {
            this.go_light.color = actor == "self" ? Color.green : Color.red;
        }
        HighLight( true );
        
        string animationName = null;
        if (quickMove) {
            animationName = actor == "self" ? "Raise_Soldier" : "Raise_Enemy";
        }
        else {
            animationName = actor == "self" ? "Raise_Soldier_Long" : "Raise_Enemy_Long";
        }

        this.animation.Rewind ();
        this.animation.Play (animationName);
    }
    
    public void OnMoveEnd() {
        HighLight(false);
    }
    void UpdateAnimtaionSpeed()
    {

        if (null == animation)
            return;
        // Speed is copied only here, so a later speed change reaches these animations only on the
        // next SetContent.
        foreach (AnimationState item in animation)
        {
            item.speed = FightingContext.Instance.PvpSpped;
        }
    }
}
