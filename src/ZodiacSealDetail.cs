/*
 * Shows the cards of a seal's decks in a row centered under `root`. Background clicks unload card
 * textures and hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZodiacSealDetail : MonoBehaviour
{
    public Transform root;
    public Card[] cards;
    public float perWidth;
    public float perInterval;

    private List<Card> releaseCards = new List<Card>();

    public void SetContent(List<DeckItemVO> decks)
    {
        this.releaseCards.Clear();

        // At most `cards.Length` decks are shown, and the rest are ignored. Every shown card
        // except the last is recorded for unloading.
        for (int i = 0; i < cards.Length; ++i)
        {
            this.cards[i].gameObject.SetActive(i < decks.Count);
            if (i < decks.Count)
            {
                this.cards[i].TouchToOpenCardProfile = true;
                this.cards[i].SetContent(decks[i], null, false, false, null);
            }
            if (i < decks.Count - 1)
            {
                this.releaseCards.Add(this.cards[i]);
            }
        }

        var pos = this.root.localPosition;
        // Shifts the row left by half its width. With `perWidth` 100, `perInterval` 10 and 3
        // decks: -150 - 10 = -160. With no decks it becomes +5.
        pos.x = -this.perWidth * decks.Count * 0.5f - this.perInterval * (decks.Count - 1) * 0.5f;
        this.root.localPosition = pos;
    }

    private void OnClickBackground(GameObject go)
    {
        for (int i = 0; i < this.releaseCards.Count; ++i)
        {
            // Only cards that carry an `OTA_UITexture` on their image get their asset unloaded.
            var ota = this.releaseCards[i].image.GetComponent<OTA_UITexture>();
            if (ota != null)
            {
                ota.UnloadAsset();
            }
        }

        this.gameObject.SetActive(false);
    }
}
