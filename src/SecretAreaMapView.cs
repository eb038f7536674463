/*
 * Lays out and animates the secret area map. Start scales the map and info bar to the screen once.
 * SetContent rebuilds the map from a SecretAreaMapVO, places the player, scrolls the panel to it
 * and fills the info bar. Clicks become a queue of cell indices that the player walks one tween at
 * a time, alternating a move tween with a short wait tween whose finish callbacks drive the next
 * step. When the walk reaches an occupied last cell, the view reports it to actionHandler instead
 * of stepping onto it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrivetorLab.Core;

public class SecretAreaMapView : MonoBehaviour
{
    private const float paddingTop = 80f;
    private const float paddingRight = 156f;
    private const float paddingBottom = 10f;
    private const float margin = 20f;
    private const float moveTime = 0.3f;
    private const float waitTime = 0.2f;

    public IActionHandler actionHandler;

    [Header("Atlas")]
    public UIAtlas mapAtlas;
    [Header("Top Info")]
    public UILabel labelTip;
    public UILabel labelItemNum;
    public OTA_UITexture otaItemIcon;
    [Header("Bottom Info")]
    public Transform infoRoot;
    public OTA_UITexture[] itemsIcon;
    public UILabel[] itemsLabel;
    [Header("Sub UI")]
    public SecretAreaMapPopup popupView;
    [Header("Map")]
    public SecretAreaMapBuilder mapBuilder;
    public SecretAreaMapObject player;

    /// <summary>
    /// True only while a step tween is under way; MovePlayerTo uses it to avoid starting a second
    /// walk chain.
    /// </summary>
    private bool isMoving = false;
    private TweenPosition playerMove;
    private Queue<int> movePath = new Queue<int>();

    void Start()
    {
        AdjustUI(mapBuilder.mapRow, mapBuilder.mapColumn);
    }

    void OnDisable()
    {
        // Snaps the player to its cell and drops the path whenever the view is hidden.
        StopPlayerMove(true);
    }

    public void SetContent(SecretAreaMapVO vo, bool repos)
    {
        mapBuilder.Build(vo);
        StopPlayerMove(repos, vo.cur_pos);
        CenterMapPanel(player.mapIndex);

        SetMapInfo(vo);
    }

    public void SetMapInfo(SecretAreaMapVO vo)
    {
        // The tip shows losses over allowance, for example "2/3".
        labelTip.text = DataStr.getString("SecretArea.window.02",
            string.Format("{0}/{1}", vo.lose_times, vo.can_lose));
        labelItemNum.text = vo.ticket_have.ToString();
        UISprite useless = null;
        Image_Helper.SetItemTexture(vo.ticket_id, ref otaItemIcon, ref useless);
        int i = 0;
        foreach (KeyValuePair<string, int> drop in vo.drops)
        {
            int iconID = 0;
            if (int.TryParse(drop.Key, out iconID) && i < itemsIcon.Length)
            {
                Image_Helper.SetItemTexture(iconID, ref itemsIcon[i], ref useless);
                itemsIcon[i].enabled = true;
            }
            if (i < itemsLabel.Length)
            {
                itemsLabel[i].text = drop.Value.ToString();
            }
            i++;
        }
        // Unused slots get their icon disabled and their label emptied; the two arrays are handled
        // in separate loops, so their lengths may differ.
        for (int j = i; j < itemsIcon.Length; j++)
        {
            itemsIcon[j].enabled = false;
        }
        for (int j = i; j < itemsLabel.Length; j++)
        {
            itemsLabel[j].text = "";
        }
    }

    public void StopPlayerMove(bool repos)
    {
        StopPlayerMove(repos, player.mapIndex);
    }

    /// <summary>
    /// With repos, any tween is rewound and the player is put on the cell for mapIndex, or on cell
    /// 0 when that cell is missing, and mapIndex is taken from the cell found. Without repos only
    /// the path is cleared, so a running tween finishes, the next DoPlayerMove finds the path empty
    /// and isMoving goes back to false.
    /// </summary>
    public void StopPlayerMove(bool repos, int mapIndex)
    {
        if (repos && playerMove != null)
        {
            playerMove.ResetToBegin();
            playerMove.enabled = false;
        }
        if (repos)
        {
            SecretAreaMapCell cell = mapBuilder.GetCell(mapIndex) ?? mapBuilder.GetCell(0);
            if (cell != null)
            {
                player.transform.position = cell.transform.position;
                player.mapIndex = cell.mapIndex;
            }
            isMoving = false;
        }
        movePath.Clear();
    }

    public void MovePlayerTo(int clickIndex)
    {
        movePath.Clear();
        // Only one of the two loops runs, depending on direction; clicking the player's own cell
        // queues nothing. Each loop stops at the first occupied cell and keeps it only if it is
        // the clicked one. Example: player at 2, click 6, object at 4 gives the path 3; with the
        // only object at 6, it gives 3, 4, 5, 6.
        for (int i = player.mapIndex + 1; i <= clickIndex; i++)
        {
            bool occupied = mapBuilder.GetObject(i) != null;
            if (!occupied || (occupied && i == clickIndex))
            {
                movePath.Enqueue(i);
            }
            if (occupied)
            {
                break;
            }
        }
        for (int i = player.mapIndex - 1; i >= clickIndex; i--)
        {
            bool occupied = mapBuilder.GetObject(i) != null;
            if (!occupied || (occupied && i == clickIndex))
            {
                movePath.Enqueue(i);
            }
            if (occupied)
            {
                break;
            }
        }

        SecretAreaMapObject clickedBlock = mapBuilder.GetObject(clickIndex);
        // A treasure that the path does not reach is previewed instead of walked to.
        if (clickedBlock != null 
            && clickedBlock.type == SecretAreaMapObjectType.Treasure
            && !movePath.Contains(clickIndex))
        {
            movePath.Clear();
            actionHandler.handleAction("ac_map_preview_treasure", clickedBlock.data, this);
        }
        else if (!isMoving && movePath.Count > 0)
        {
            DoPlayerMove(null);
        }
    }

    private void DoPlayerMove(UITweener tweener)
    {
        isMoving = false;
        if (movePath.Count <= 0)
        {
            return;
        }
        
        // When the last queued cell holds an object, the player stays put and the action fires
        // with the object's data, with export objects triggering settlement. The index is left in
        // the queue.
        if (movePath.Count <= 1)
        {
            SecretAreaMapObject eventObj = mapBuilder.GetObject(movePath.Peek());
            if (eventObj != null)
            {
                string action = eventObj.type == SecretAreaMapObjectType.Export
                    ? "ac_map_settlement"
                    : "ac_map_move_event";
                actionHandler.handleAction(action, eventObj.data, this);
                return;
            }
        }

        SecretAreaMapCell cell = mapBuilder.GetCell(movePath.Peek());
        if (cell != null)
        {
            // If the cell is missing, no step is taken and the walk stops with the path intact.
            isMoving = true;
            player.mapIndex = movePath.Dequeue();
            playerMove = TweenPosition.Begin(player.gameObject, moveTime, cell.transform.localPosition);
            playerMove.onFinished = DoPlayerWait;
            SoundHelper.PlaySFX("SFX/BossTower/Move");
        }
    }

    private void DoPlayerWait(UITweener tweener)
    {
        // A tween to the current position acts as a pause of waitTime before the next step.
        playerMove = TweenPosition.Begin(player.gameObject, waitTime, player.transform.localPosition);
        playerMove.onFinished = DoPlayerMove;
    }

    private void CenterMapPanel(int mapIndex)
    {
        SecretAreaMapCell cell = mapBuilder.GetCell(mapIndex);
        if (cell != null)
        {
            // Half the map width, counted in cells times the cell length, with one column less for
            // even counts: 7 columns of 100 give 350, and 6 give 250.
            float oddOffset = mapBuilder.mapColumn % 2 > 0 ? (mapBuilder.mapColumn * 0.5f * mapBuilder.cellLength) : ((mapBuilder.mapColumn - 1) * 0.5f * mapBuilder.cellLength);
            float originX = oddOffset - cell.transform.localPosition.x;
            float originMax = (mapBuilder.mapColumn - mapBuilder.background.uvRect.width) * mapBuilder.cellLength;
            float originMin = 0;
            Vector3 newLocalPosition = mapBuilder.origin.localPosition;
            // Clamped to at most 0 and at least originMax, then eased there by SpringPanel.
            newLocalPosition.x = Mathf.Min(originMin, Mathf.Max(originMax, originX));
            SpringPanel.Begin(mapBuilder.origin.gameObject, newLocalPosition, 8f);
        }
    }

    private void AdjustUI(int row, int column)
    {
        Vector3 bg = infoRoot.Find("Background").localScale;

        // First pass: the info bar is scaled to the width left after the right padding, so its
        // scaled height can be taken out of the map area below.
        float ration = (UIRoot.screenWidth - paddingRight) / bg.x;
        infoRoot.localScale = new Vector3(ration, ration, ration);
        Vector3 infoLocalPosition = infoRoot.localPosition;
        infoLocalPosition.y = -UIRoot.screenHeight + paddingBottom;
        infoLocalPosition.x = (UIRoot.screenWidth-paddingRight) / 2f;
        infoRoot.localPosition = infoLocalPosition;

        float width = UIRoot.screenWidth - paddingRight;
        float height = UIRoot.screenHeight - paddingTop - paddingBottom - bg.y * ration;
        // Fits the map inside the margin using the smaller of the two rates. Example: screen 1136
        // by 640 with bg 980 by 100 gives width 980 and height 450. With 7 columns and 3 rows of
        // 100, the rates are 960/700 ≈ 1.37 and 430/300 ≈ 1.43, so the scale is 1.37 and posX is
        // 490 - 480 = 10.
        float widthRate = (width - margin) / (column * mapBuilder.cellLength);
        float heightRate = (height - margin) / (row * mapBuilder.cellLength);
        float scaleRate = Mathf.Min(widthRate, heightRate);
        mapBuilder.transform.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
        float posX = width/2f - scaleRate*column*mapBuilder.cellLength/2f;
        float posY = -paddingTop - height/2f + scaleRate*row*mapBuilder.cellLength/2f;
        mapBuilder.transform.localPosition = new Vector3(posX, posY, 0);

        // Second pass: the info bar is rescaled to the scaled map width, for example 960/980 ≈
        // 0.98.
        ration = scaleRate * column * mapBuilder.cellLength/bg.x;
        infoRoot.localScale = new Vector3(ration, ration, ration);


        // Moves the left, right and top background pieces to the map's edges and sizes their fades
        // to cover the space out to the screen edges.
        Transform lf = transform.Find("Background/Left");
        lf.localPosition = new Vector3(posX, 0, 0);
        Transform rt = transform.Find("Background/Right");
        rt.localPosition = new Vector3(posX+scaleRate*column*mapBuilder.cellLength, 0, 0);
        Transform tp = transform.Find("Background/Top");
        tp.localPosition = new Vector3(0, posY, 0);

        lf.Find("Fade").localScale = new Vector3(posX, UIRoot.screenHeight, 0);
        rt.Find("Fade").localScale = new Vector3(UIRoot.screenWidth-rt.localPosition.x, UIRoot.screenHeight, 0);
        tp.Find("Fade").localScale = new Vector3(Mathf.Abs(tp.localPosition.y), UIRoot.screenWidth, 0);
    }
}
