/// <summary>
/// Value object pairing an id with jagged attack and defence mirror decks, plus cards.
/// </summary>
public class WheelWarDeckVO : BaseVO
{
    public string id;
    public MirrorDeckItemVO[][] atkParty;
    public MirrorDeckItemVO[][] defParty;

    public DeckItemVO[] cards;
}
