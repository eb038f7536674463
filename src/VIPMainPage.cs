/*
 * Renders the VIP header: level label and icon, remaining VIP time, experience progress toward the
 * next level, and close and privilege buttons wired in Start. RefreshPlayerStatus reads player
 * info and fills the widgets through the static SetVIPInfo. When NeedShowSliderAnima is set, it
 * also starts AnimSliderValue to grow the bar from the last shown value. Each countdown
 * updateHandler event rebuilds the time label from the counter's seconds. ShowTab refreshes status
 * before switching tabs, and resetExpSliderAnima must run before RefreshPlayerStatus to request
 * the next animation.
 */
using System;
using System.Collections;
using UnityEngine;
using PrideRo;

public class VIPMainPage : MonoBehaviour {
  public UILabel VIPLV;
  public UILabel VIPLeftTime;
  public DownCounting VIPCountdown;
  public UILabel  EXPToNextLV;
  public UISlider EXPProgress;
  public UISprite VIPLVIcon;
  public VIPSwitchTabsContainer TabsContainer;
  public UIEventListener CloseButton;
  public UIEventListener PrivilegeButton;

  public GameObject   buyTab = null;

  public VipFteDialog fteDialog;
  
  public OTA_UITexture textureBG = null;
  public UITexture textureFrame = null;


  /// <summary>
  /// Seconds the bar takes to sweep the full 0..1 range; AnimSliderValue scales it by the distance
  /// actually travelled.
  /// </summary>
  private float fAnimTime = 0.8f;
  
  /// <summary>
  /// Values the experience bar animates to and from; the last value carries over between refreshes
  /// so the next animation starts where the previous one ended.
  /// </summary>
  private float vipExpSliderTargetValue = 0;
  private float vipExpSliderLastValue = 0;
  

  public bool NeedShowSliderAnima = true;

  private void Start() {
    CloseButton.onClick = OnClosed;
    PrivilegeButton.onClick = OnShowPrivilege;

    VIPCountdown.updateHandler += OnTimerCountdown;

    TextureHelper.SetTexture(textureFrame, TextureManager.Instance.GetTexture("VIP/vip_frame"));
  }

  private void Update() {
  }

  private void OnTimerCountdown(object obj, SimpleEventArgs evt) {
    int timeSeconds = VIPCountdown.timeSecs;
    PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
    if (playerInfo != null) {
      SetCountdownTimerLabel(ref VIPLeftTime, timeSeconds, playerInfo.VIPLV);
    }
  }

  
  
  public void RefreshPlayerStatus() {
    textureBG.SetMiscRes("vip_MainBg", true);
    
    var playerInfo = PlayerInfoProxy.GetPlayerInfo();
    
    if (playerInfo != null) {
      SetVIPInfo(ref VIPLVIcon, ref EXPProgress, ref VIPLV, ref EXPToNextLV, ref VIPLeftTime, ref VIPCountdown);
      if (NeedShowSliderAnima) {
        StartCoroutine(AnimSliderValue());
        NeedShowSliderAnima = false;

      } else {
        // Without animation the bar jumps straight to its value, which is remembered so a later
        // animated refresh starts from here.
        vipExpSliderLastValue = EXPProgress.sliderValue;
      }
    }
  }

  private static void SetCountdownTimerLabel(ref UILabel label, long leftTimeInSec, int lv) {
    if (leftTimeInSec > 0) {
      string timeFormat = leftTimeInSec.ts2DHM();
      // At or under one day (86400 seconds) left, the formatted time is preceded by its own color
      // tag.
      if (leftTimeInSec <= 86400) {
        label.text = "[460000]" + DataStr.getString("vip.chrome.duration") + "[FF0000]" + timeFormat;
      } else {
        label.text = "[460000]" + DataStr.getString("vip.chrome.duration") + timeFormat;
      }
    } else if (lv <= 0) {
      label.text = "[460000]" + DataStr.getString("vip.chrome.inactivity");
    } else {
      label.text = "[460000]" + DataStr.getString("vip.chrome.expiredDuration");
    }
  }

  public static void SetVIPInfo(ref UISprite VIPLVIcon, ref UISlider EXPProgress, ref UILabel LV, ref UILabel EXPLabel, ref UILabel leftTime, ref DownCounting countdownObj) {
    PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
    if (playerInfo != null) {
      
      LV.text = DataStr.getString("vip.chrome.level", playerInfo.VIPLV);

      if (leftTime != null) {
        if (countdownObj!= null) {
          if (playerInfo.VIPLeftSecs > 0) {
            countdownObj.timeSecs = (int)playerInfo.VIPLeftSecs;
          } else {
            countdownObj.timeSecs = 0;
          }
        }
        SetCountdownTimerLabel(ref leftTime, playerInfo.VIPLeftSecs, playerInfo.VIPLV);
      }

      if (playerInfo.VIPEXPOfLV != 0) {
        // Fraction of the way from this level's threshold to the next; e.g. raw 150, current-level
        // threshold 100 and next 300 give 50/200 = 0.25, shown as 25%.
        EXPProgress.sliderValue = (playerInfo.VIPEXP_RAW - playerInfo.VIPEXPOfCurrentLV) * 1f / (playerInfo.VIPEXPOfLV - playerInfo.VIPEXPOfCurrentLV);
        EXPLabel.text = VIPMainPage.Get1FactionFloatString(EXPProgress.sliderValue*100) + "%";
      }
      else if(playerInfo.VIPEXP_RAW > 0 && playerInfo.VIPLV >0){
        EXPLabel.text = "100%";
        EXPProgress.sliderValue = 1;
      } else {
        EXPLabel.text = "0%";
        EXPProgress.sliderValue = 0;
      }
            
      if(playerInfo.VIPLeftSecs > 0) {
        VIPLVIcon.spriteName=playerInfo.VIPLV >= 10 ? ("vip_lv_"+playerInfo.VIPLV) : "vip_lv_0"+playerInfo.VIPLV;
        UISprite progressForeground = EXPProgress.foreground.gameObject.GetComponent<UISprite>();
        progressForeground.color = new Color(0.9764706f, 0.8156863f, 0.003921569f);
      } else {
        // Without active time, level 0 keeps its plain icon, while other levels show a _grey
        // variant; in both cases the bar foreground is reset to white.
        if (playerInfo.VIPLV == 0) {
          VIPLVIcon.spriteName= playerInfo.VIPLV >= 10 ? ("vip_lv_"+playerInfo.VIPLV) : "vip_lv_0"+playerInfo.VIPLV;
        } else {
          VIPLVIcon.spriteName=(playerInfo.VIPLV >= 10 ? ("vip_lv_"+playerInfo.VIPLV) : "vip_lv_0"+playerInfo.VIPLV)+"_grey";
        }
        UISprite progressForeground = EXPProgress.foreground.gameObject.GetComponent<UISprite>();
        progressForeground.color = Color.white;
      }
    }
  }

  public void resetExpSliderAnima(bool fromZero) {
    NeedShowSliderAnima = true;
    if (fromZero) {
      vipExpSliderLastValue = 0;
     }
  }
  
  IEnumerator AnimSliderValue( ) {
    vipExpSliderTargetValue = EXPProgress.sliderValue;
    EXPProgress.sliderValue = vipExpSliderLastValue;
    // Duration scales with distance: going from 0.2 to 0.7 takes 0.5 × 0.8 = 0.4 seconds.
    float fulltime = (vipExpSliderTargetValue - vipExpSliderLastValue) * fAnimTime;
    
    vipExpSliderLastValue = vipExpSliderTargetValue;
    
    yield return new WaitForSeconds(0.3f);
    while(EXPProgress.sliderValue < vipExpSliderTargetValue ){
        // Each frame adds deltaTime / fulltime × target, clamped so the bar stops exactly on the
        // target.
        if (EXPProgress.sliderValue + Time.deltaTime / fulltime * vipExpSliderTargetValue >= vipExpSliderTargetValue) {
            EXPProgress.sliderValue = vipExpSliderTargetValue;
        } else {
            EXPProgress.sliderValue += Time.deltaTime / fulltime * vipExpSliderTargetValue;
        }
        yield return 1 ;
    }
    EXPProgress.sliderValue = vipExpSliderTargetValue;
    yield return 1 ;
  }
  public static string Get1FactionFloatString(float fValue) {
    // Formats to two decimals, then drops a .00 tail: 25.00 becomes 25, while 33.33 stays 33.33.
    string valueString = string.Format("{0:F2}",fValue);

    int idx = valueString.IndexOf('.');
    if ((idx > 0)
      && (idx + 1 < valueString.Length)) {
      if (valueString.Substring(idx + 1, 2).Equals("00"))
        valueString = valueString.Substring(0, idx);
      else 
        valueString = valueString.Substring(0, idx + 3);
    }
    return valueString;
  }


  public void ShowTab(VIPSwitchTabsContainer.EVIPTab tabIdx) {
    RefreshPlayerStatus();
    TabsContainer.ShowTab((int)tabIdx);
  }

  private void OnClosed(GameObject obj) {
    TabsContainer.Release();
    VIPMediator mediator = ApplicationFacade.Instance.RetrieveMediator(VIPMediator.NAME) as VIPMediator;
    if (mediator != null) {
      mediator.OnClose();
    }
  }

  void OnShowPrivilege(GameObject obj) {
    ApplicationFacade.Instance.SendNotification("module_vip_privilege");
  }
}
