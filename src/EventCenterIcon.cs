/*
 * Fills one event icon with its picture, name, a countdown to its end time, and reward cards in
 * the child Card widgets. The countdown is refreshed once by SetContent and then every second
 * through InvokeRepeating. It is hidden for always-on events or once the end time has passed.
 */
using UnityEngine;
using PrideRo;

public class EventCenterIcon : MonoBehaviour
{
  public OTA_UITexture tex;
  public UILabel eventName;
  public UILabel countDownLbl;
  public GameObject countDownObj;

  long endTime;
  bool isAlways;

  Card[] arr_cards;

  void Awake() {
    arr_cards = GetComponentsInChildren<Card>();
    // All cards start hidden until SetContent supplies rewards.
    SetCards(null);
  }

  // Use this for initialization
  void Start()
  {
    InvokeRepeating("UpdateTime", 1f, 1f);
  }

  public void SetContent(EventItemInfo e)
  {
    tex.SetEventCenterIcon(e.img1);

    Utils.SetLabel(eventName, e.name);

    endTime = e.endTime;
    isAlways = e.isAlways;
    UpdateTime();

    SetCards(e);
  }

  void UpdateTime()
  {
    // The divisions below treat remain as seconds.
    long remain = endTime - Utils.getUnixTime_UTC_NOW();
    if (remain < 0 || isAlways)
    {
      Utils.SetLabel(countDownLbl, null);
      countDownObj.SetActive(false);
    }
    else
    {
      countDownObj.SetActive(true);
      // With remain 90061 the label shows "1" plus the day word; with remain 3661 it shows
      // "01:01:01".
      string day = remain / (86400) + DataStr.getString("arena.listitem.downcount.day");
      long hh = remain / (3600) % (24);
      long mm = remain / (60) % (60);
      long ss = remain % (60);
      string strhh = _getFormatString(hh);
      string strmm = _getFormatString(mm);
      string strss = _getFormatString(ss);
      if (remain / (86400) >= 1) {
        Utils.SetLabel(countDownLbl, day);
      } else {
        Utils.SetLabel(countDownLbl, strhh + ":" + strmm + ":" + strss);
      }
      // Under one hour left, the label turns red.
      if (hh < 1 && remain / (86400) < 1)
      {
        countDownLbl.color = new Color((float)1, 0, 0);
      }
    }
  }

  string _getFormatString(long t)
  {
    // Pads to two digits: 7 gives "07", 42 stays "42".
    return t < 10 ? "0" + t : "" + t;
  }

  void SetCards(EventItemInfo e) {

    if(arr_cards == null)
    return;

    // A null e, as passed from Awake, hides every card.
    bool hasRewards = e != null && e.rewards != null;
    int rwdCnt = hasRewards ? e.rewards.Length : 0;

    for(int i = 0, cnt = arr_cards.Length; i < cnt; i++) {

      if(i < rwdCnt) {
        // Only the first card of each reward is shown; a reward with no card array hides its slot.
        SetCards(i, e.rewards[i].card == null ? null : e.rewards[i].card[0]);
      } else {
        SetCards(i, null);
      }
    }
  }

  void SetCards(int index, DeckItemVO cardsVo) {

    if(index >= arr_cards.Length)
      return;

    bool hasCard = cardsVo != null;

    arr_cards[index].gameObject.SetActive(hasCard);

    if(hasCard) {
      arr_cards[index].SetContent(cardsVo);
    }
    
  }
  
}
