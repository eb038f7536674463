/*
 * Plays a VIP level-up overlay. SetContent fills the level badge and unlock description from the
 * current player info, then starts a coroutine. After a short delay the coroutine plays the wing
 * animations and glitter tweens, and after a further delay it brings in the unlock intro panel. A
 * click rewinds the intro and glitter tweens to their start before passing the click on to
 * onClickHandler, so the overlay can run again from its start pose.
 */
using System.Collections;
using UnityEngine;
using PrideRo;

public class VIPLevelUpAnimView : MonoBehaviour {
  public UIEventListener.VoidDelegate onClickHandler;
  public UITexture  transparentBackground;
  public UISprite   CurrentLevel ;
  public GameObject LeftWingPivot;
  public GameObject RightWingPivot;
  public GameObject unlockVIPIntro;
  public UILabel    unlockVIPDescLabel;
  public UITexture  LeftWing;
  public UITexture  RightWing;
  public UITweener[] glitterTweeners;
  public TweenScale unlockVipIntroTweenScale;
  public TweenPosition unlockVipIntroTweenPosition;
  
  void Start(){
    var blackTransparentShader = Shader.Find("Unlit/Transparent Colored");
    transparentBackground.material = new Material(blackTransparentShader); 
    transparentBackground.color = new Color(0,0,0,0.7f);
    transparentBackground.pivot = UIWidget.Pivot.TopLeft;
    
    
  }

  public void SetContent() {
    var playerInfo = PlayerInfoProxy.GetPlayerInfo();
    
    // Levels below 10 get a zero-padded two-digit sprite name, e.g. level 3 gives vip_lv_03 and
    // level 12 gives vip_lv_12.
    CurrentLevel.spriteName =  playerInfo.VIPLV >= 10 ? ("vip_lv_"+playerInfo.VIPLV) : "vip_lv_0"+playerInfo.VIPLV ;
    unlockVIPDescLabel.text = DataStr.getString("vip.intro.des.lv"+playerInfo.VIPLV );
    unlockVIPDescLabel.transform.localPosition = Vector3.zero;
    StartCoroutine(playAnimationSequence());
  }
  
  IEnumerator playAnimationSequence(){
    yield return new WaitForSeconds(0.05f);
    LeftWingPivot.animation.Play();
    RightWingPivot.animation.Play();
    foreach(var tw in glitterTweeners ) { tw.Play(true);  } 
    yield return new WaitForSeconds(0.2f);
    unlockVipIntroTweenScale.Play(true);
    unlockVipIntroTweenPosition.Play(true);
    
  }
  
  
  
  void OnClick(){
    resetLayout();
    
    onClickHandler(gameObject);
  }
  
  void resetLayout(){
    unlockVipIntroTweenScale.ResetToBegin();
    unlockVipIntroTweenPosition.ResetToBegin();
    
    foreach(var g in glitterTweeners ){g.ResetToBegin();}
  }
  
}
