/*
 * Shows up to 30 material cards in a scrollable grid of TrashCard cells, three to a row. The grid
 * starts with six empty cells. AddCard fills the first empty cell and DelCard empties a cell and
 * moves later cards forward. fixNullItem adds or removes a row of empty cells so the grid keeps a
 * spare row without growing past 30. cardNum and totalCost follow each add and remove, and are
 * shown on the labels. After an add or remove, _AutoScroll works out a target height, and moveTo
 * plus Update scroll the drag panel toward it over several frames.
 */
using UnityEngine;

public class FollowerSlot : MaskSlot
{

    /// <summary>
    /// Hard capacity; both AddCard and fixNullItem use it to bound the number of cards and cells.
    /// </summary>
    private const int MAX_CARD = 30;
    public TrashCard template;
    public UIGrid grid;
    public UILabel lb_cardNum;
    public UILabel lb_totalCost;
    public UISprite bg;
    public UIDraggablePanel dragPanel;
    /// <summary>
    /// Number of frames a scroll lasts; moveTo recomputes it for each scroll.
    /// </summary>
    int nMaxFrame = 8;
    float MOVE_OFFSET = 16;
    private bool bMoveUp = false;
    private int nFrameCount = 0;
    /// <summary>
    /// Signed step per frame; moveTo resets it to MOVE_OFFSET and negates it for downward targets.
    /// </summary>
    private float moveOffset = 16;
    /// <summary>
    /// Panel height recorded in Awake, the zero row for _AutoScroll's target heights.
    /// </summary>
    private float BASEY;
    private float destY;
    private int cardNum = 0;
    private int totalCost = 0;
    TweenPosition tpos;
    Vector4 clipRange;
    Vector3 localPos;


    void Awake()
    {
        // Captures the panel's starting geometry, which ResetPos and _AutoScroll use later, then
        // builds the initial two rows of empty cells.
        BASEY = dragPanel.transform.localPosition.y;
        clipRange = dragPanel.GetComponent<UIPanel>().clipRange;
        localPos = dragPanel.transform.localPosition;
        addNullItem(6);
    }

    void ResetPos()
    {
        // Restores the clip range and position captured in Awake; Clear calls this after emptying
        // the grid.
        dragPanel.GetComponent<UIPanel>().clipRange = clipRange;
        dragPanel.transform.localPosition = localPos;
    }

    void OnEnable()
    {
        // Enabling the slot starts it inactive, which shows clickMask through the SetActive
        // override.
        SetActive(false);
    }

    protected float remainY = 0;

    void Update()
    {
        if (bMoveUp)
        {
            // Moves the panel by moveOffset for nMaxFrame frames; the frame after that clears
            // bMoveUp and the counter, ending the scroll.
            if (nFrameCount++ < nMaxFrame)
            {
                remainY += moveOffset;
                if (remainY < MOVE_OFFSET)
                {
                    // Sets the step to the size of remainY while keeping the step's sign.
                    moveOffset = remainY * moveOffset / Mathf.Abs(moveOffset);
                }
                dragPanel.MoveRelative(new Vector2(0, moveOffset));
            }
            else
            {
                bMoveUp = false;
                nFrameCount = 0;
            }
        }
    }

    protected void moveTo(float y)
    {
        Vector3 p = dragPanel.transform.localPosition;
        // Targets closer than 0.8 of a cell are ignored, so with a cell height of 100 any move
        // under 80 does nothing.
        remainY = Mathf.Abs(y - p.y);
        if (remainY < grid.cellHeight * 0.8)
        {
            return;
        }
        moveOffset = Mathf.Abs(MOVE_OFFSET);
        // Frame count for the distance at the full step. For example, remainY 100 with a step of
        // 16 gives (int)92/16 + 1 = 6 frames, or 96 units.
        nMaxFrame = (int)(remainY - moveOffset / 2) / (int)moveOffset + 1;
        nFrameCount = 0;
        // A target below the panel only sets a negative step and returns without setting bMoveUp,
        // so only upward targets start the per-frame scroll in Update.
        if (y - p.y < 0)
        {
            moveOffset = -moveOffset;
            return;
        }
        bMoveUp = true;
    }

    public bool isCardFull()
    {
        return cardNum >= MAX_CARD;
    }

    private TrashCard _AddCard(DeckItemVO vo, bool force = false)
    {
        // Reuses the first empty cell unless force is set or no empty cell exists; in those cases
        // a new cell is cloned from template under the grid at unit scale and the origin.
        TrashCard card = getNullDataItem();
        if (force || card == null)
        {
            card = Instantiate(template) as TrashCard;
            card.transform.parent = grid.transform;
            card.transform.localScale = new Vector3(1, 1, 1);
            card.transform.localPosition = new Vector3(0, 0, 0);
        }
        card.SetContent(vo);
        return card;
    }

    private void _AutoScroll(bool down = true)
    {
        int n = grid.transform.childCount;
        if (!down)
        {
            // After a removal the target row comes from the cell count, using integer division by
            // three; for example, 9 cells gives (8/3 - 1) = 1 row above BASEY.
            destY = ((n - 1) / 3 - 1) * grid.cellHeight + BASEY;
            moveTo(destY);
            return;
        }
        // After an add the grid scrolls only once it has more than six cells, and the target row
        // comes from cardNum; for example, 7 cards gives (7/3 - 1) = 1 row above BASEY.
        if (n > 6)
        {
            destY = (cardNum / 3 - 1) * grid.cellHeight + BASEY;
            moveTo(destY);
        }
    }

    // APIs

    // returns false if trash grid is full
    public bool AddCard(DeckItemVO vo, int cost = 0)
    {
        if (cardNum >= MAX_CARD)
        {
            return false;
        }
        if (vo == null)
        {
            return false;
        }
        _AddCard(vo);
        // The counters are updated before fixNullItem, because fixNullItem uses the new cardNum to
        // decide whether to add a row.
        UpdateInfo(vo, true, cost);
        fixNullItem(true);
        grid.repositionNow = true;
        _AutoScroll(true);
        return true;
    }

    public void DelCard(TrashCard card, bool force = false, int cost = 0)
    {
        // The cost passed here is subtracted from totalCost, so it has to match the cost given to
        // AddCard for this card.
        if (card.data != null)
        {
            UpdateInfo(card.data, false, cost);
        }
        // force detaches and destroys the cell; delNullItem uses this to drop empty cells. Without
        // force the cell is emptied, the grid is resized, later cards are moved forward, and the
        // panel scrolls back.
        if (force)
        {
            card.gameObject.transform.parent = null;
            Destroy(card.gameObject);
        }
        else
        {
            card.SetContent(null);
            fixNullItem(false);
            sortCards();
            grid.repositionNow = true;
            _AutoScroll(false);
        }
    }

    public void Clear()
    {
        dragPanel.ResetPosition();
        int n = grid.transform.childCount;
        for (int i = 0; i < n; i++)
        {
            Transform t = grid.transform.GetChild(i);
            // The first six cells are kept and emptied; later cells are detached and destroyed.
            // Detaching shifts the next child into index i, so i and n are both stepped back.
            if (i < 6)
            {
                t.GetComponent<TrashCard>().SetContent(null);
            }
            else
            {
                t.parent = null;
                Destroy(t.gameObject);
                n--;
                i--;
                continue;
            }
        }
        // A null vo resets both counters to zero, not just by one card.
        UpdateInfo(null, false, 0);
        dragPanel.ResetPosition();
        ResetPos();
    }

    private TrashCard getNullDataItem()
    {
        int n = grid.transform.childCount;
        for (int i = 0; i < n; i++)
        {
            Transform t = grid.transform.GetChild(i);
            TrashCard card = t.GetComponent<TrashCard>();
            // Returns the first empty cell in child order, or null when every cell is filled.
            if (card.data == null)
            {
                return card;
            }
        }
        return null;
    }

    private void fixNullItem(bool cardAdd)
    {
        int n = grid.transform.childCount;
        // When every cell is filled and the count is a multiple of three, a new empty row is
        // added, limited by the room left under 30. For example, 6 cards in 6 cells adds 3 cells;
        // 30 cards adds none.
        if (cardAdd && cardNum % 3 == 0 && cardNum == n)
        {
            int num = Mathf.Min(3, MAX_CARD - n);
            addNullItem(num);
            return;
        }
        // After a removal that leaves cardNum at 2 mod 3, with more than six cells and spare cells
        // present, up to three empty cells are removed. For example, 12 cells going from 9 cards
        // to 8 removes 3, leaving 9 cells.
        if (!cardAdd && cardNum % 3 == 2 && cardNum < n && n > 6)
        {
            int num = Mathf.Min(3, MAX_CARD - cardNum - 1);
            delNullItem(num);
            return;
        }
    }

    private void sortCards()
    {
        int count = grid.transform.childCount;
        // Each empty cell takes the data of the next filled cell after it, and that cell is then
        // emptied, which moves cards forward in order. When no later filled cell is found, j
        // reaches count and the loop ends.
        for (int i = 0, j = i + 1; i < count && j < count; i++)
        {
            TrashCard card = getChildItemAt(i);
            if (card.data == null)
            {
                for (j = (i + 1); j < count; j++)
                {
                    TrashCard card1 = getChildItemAt(j);
                    if (card1.data != null)
                    {
                        card.SetContent(card1.data);
                        card1.SetContent(null);
                        break;
                    }
                }
            }
        }
    }

    public TrashCard getChildItemAt(int i)
    {
        // Expects an index below the grid's child count.
        Transform t = grid.transform.GetChild(i);
        TrashCard card = t.GetComponent<TrashCard>();
        return card;
    }

    private void addNullItem(int n)
    {
        for (int i = 0; i < n; i++)
        {
            // force creates a new empty cell each time instead of reusing an existing one.
            _AddCard(null, true);
        }
    }

    private void delNullItem(int n)
    {
        int num = 0;
        int count = grid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform t = grid.transform.GetChild(i);
            TrashCard card = t.GetComponent<TrashCard>();
            if (card.data == null && num < n)
            {
                // Destroying a cell removes it from the grid, so the index is stepped back and
                // count is read again. DelCard skips the counters for empty cells.
                i--;
                num++;
                DelCard(card, true);
            }
            count = grid.transform.childCount;
        }
    }

    private void UpdateInfo(DeckItemVO vo, bool isAdd, int cost = 0)
    {
        if (vo == null)
        {
            // A null vo means a full reset; Clear uses it this way.
            cardNum = totalCost = 0;
        }
        else if (isAdd)
        {
            cardNum = cardNum + 1;
            totalCost += cost;
        }
        else
        {
            cardNum = cardNum - 1;
            totalCost -= cost;
        }
        grid.repositionNow = true;
        PrideRo.Utils.SetLabel(lb_cardNum, cardNum.ToString());
        lb_totalCost.text = DataStr.getString("common.costgold", totalCost);
    }


    public int getTotalCost()
    {
        return totalCost;
    }

    public int getSelectedNum()
    {
        return cardNum;
    }

    public System.Collections.Generic.List<int> getTrashCards()
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
        int count = grid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform t = grid.transform.GetChild(i);
            TrashCard card = t.GetComponent<TrashCard>();
            // Collects the gids of filled cells in grid order.
            if (card != null && card.data != null)
            {
                list.Add(card.data.gid);
            }
        }
        return list;
    }

    public ClickMask clickMask;
    public override void SetActive(bool flag)
    {
        if (clickMask != null)
        {
            // clickMask is shown while the slot is inactive and hidden while it is active; a
            // missing clickMask is ignored.
            clickMask.gameObject.SetActive(!flag);
        }
    }
}
