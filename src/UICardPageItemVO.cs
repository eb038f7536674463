/// <summary>
/// View-model pairing a card's DeckItemVO with a marked flag shown in the card page; new instances
/// start unmarked unless given a value.
/// </summary>
public class UICardPageItemVO
{
    public DeckItemVO data;
    public bool _isMarked;

    public bool isMarked
    {
        get { return _isMarked; }
        set { _isMarked = value; }
    }

    public UICardPageItemVO(DeckItemVO vo)
    {
        data = vo;
    }

    public UICardPageItemVO()
    {
    }

    public UICardPageItemVO(DeckItemVO vo, bool marked)
    {
        data = vo;
        isMarked = marked;
    }
}
