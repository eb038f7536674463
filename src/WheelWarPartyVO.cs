//战斗防守信息
public class WheelWarPartyVO : BaseVO
{
    /// <summary>
    /// Indexed [group][slot]; deck editing copies at most 3 groups of 12 slots.
    /// </summary>
    public MirrorDeckItemVO[][] atkParty;
    public MirrorDeckItemVO[][] defParty;
    public DeckItemVO[] cards;
}

/// <summary>
/// Id snapshot of a wheel war setup: 3 attack and 3 defence groups of 12 ids, where 0 is empty, a
/// mirror deck gives its mirrorId and any other deck its gid. The default depend values -2 and -1
/// are what WheelWarDeckEditVO uses to route a snapshot to origin.
/// </summary>
public class WheelWarPartyModifyVO
{
    public int[][] attack = new int[3][];
    public int[][] defence = new int[3][];
    public int attackDepend = -2;
    public int defenceDepend = -1;

    public WheelWarPartyModifyVO()
    {
        for (int i = 0; i < 3; ++i)
        {
            attack[i] = new int[12];
            defence[i] = new int[12];
        }
    }

    /// <summary>
    /// Reads exactly 3x12 entries, so atkParty must have at least 3 groups of 12 or indexing
    /// throws.
    /// </summary>
    public void ParseAtkModify(DeckItemVO[][] atkParty)
    {
        for (int i = 0; i < attack.Length; ++i)
        {
            for (int j = 0; j < attack[i].Length; ++j)
            {
                attack[i][j] = ParseDeck(atkParty[i][j]);
            }
        }	
    }

    /// <summary>
    /// Same rule as ParseAtkModify, for the defence groups.
    /// </summary>
    public void ParseDefModify(DeckItemVO[][] defParty)
    {
        for (int i = 0; i < defence.Length; ++i)
        {
            for (int j = 0; j < defence[i].Length; ++j)
            {
                defence[i][j] = ParseDeck(defParty[i][j]);
            }
        }
    }

    private int ParseDeck(DeckItemVO deck)
    {
        // Mirror check comes first since a mirror deck is also a DeckItemVO and would otherwise
        // yield its gid.
        return deck == null ? 0 : (deck is MirrorDeckItemVO) ? (deck as MirrorDeckItemVO).mirrorId : deck.gid;
    }

    /// <summary>
    /// Equal only when both depend values and all 72 ids match position by position.
    /// </summary>
    public bool IsEqual(WheelWarPartyModifyVO another)
    {
        if(attackDepend != another.attackDepend || defenceDepend != another.defenceDepend)
        {
            return false;
        }
        for (int i = 0; i < attack.Length; ++i)
        {
            for (int j = 0; j < attack[i].Length; ++j)
            {
                if (attack[i][j] != another.attack[i][j])
                {
                    return false;
                }
            }
        }
        for (int i = 0; i < defence.Length; ++i)
        {
            for (int j = 0; j < defence[i].Length; ++j)
            {
                if (defence[i][j] != another.defence[i][j])
                {
                    return false;
                }
            }
        }
        return true;
    }
}

/// <summary>
/// Holds editable attack and defence groups and two id snapshots, origin from the loaded parties
/// and result after editing, so the two can be compared with IsEqual.
/// </summary>
public class WheelWarDeckEditVO
{
    public int curGroup;
    public bool isAttack = true;
    private DeckItemVO[][] attack = new DeckItemVO[3][];
    private DeckItemVO[][] defence = new DeckItemVO[3][];
    public WheelWarPartyModifyVO origin = new WheelWarPartyModifyVO();
    public WheelWarPartyModifyVO result = new WheelWarPartyModifyVO();

    public WheelWarDeckEditVO(){
        for (int i = 0; i < 3; ++i )
        {
            attack[i] = new DeckItemVO[12];
            defence[i] = new DeckItemVO[12];
        }
    }

    /// <summary>
    /// curGroup is not range-checked; values outside 0..2 throw when curParty is read.
    /// </summary>
    public DeckItemVO[][] curParties{get{return isAttack ? attack : defence;}}
    public DeckItemVO[] curParty{get{return isAttack ? attack[curGroup] : defence[curGroup];}} 

    /// <summary>
    /// Copies the given groups into attack, clipped to 3x12 and skipping null groups, and numbers
    /// each present deck's mirrorId by slot, slot 0 as -1 and slot 11 as -12. With the default
    /// atkDepend of -2 the snapshot goes to origin, any other value writes result. Slots not
    /// covered keep earlier contents.
    /// </summary>
    public void EditAtkParty(MirrorDeckItemVO[][] atkParty, int atkDepend = -2)
    {
        for (int i = 0; atkParty != null && i < atkParty.Length && i < attack.Length; ++i)
        {
            for (int j = 0; atkParty[i] != null && j < atkParty[i].Length && j < attack[i].Length; ++j)
            {
                // This changes the caller's own deck objects, since the same instances are stored
                // in attack.
                if (atkParty[i][j] != null) { atkParty[i][j].mirrorId = -1 * (j + 1); }
                attack[i][j] = atkParty[i][j];
            }
        }
        WheelWarPartyModifyVO modify = atkDepend == -2 ? origin : result;
        modify.attackDepend = atkDepend;
        modify.ParseAtkModify(attack);
    }

    /// <summary>
    /// Mirrors EditAtkParty for defence, where the default -1 selects origin.
    /// </summary>
    public void EditDefParty(MirrorDeckItemVO[][] defParty, int defDepend = -1)
    {
        for (int i = 0; defParty != null && i < defParty.Length && i < defence.Length; ++i)
        {
            for (int j = 0; defParty[i] != null && j < defParty[i].Length && j < defence[i].Length; ++j)
            {
                if (defParty[i][j] != null) { defParty[i][j].mirrorId = -1 * (j + 1); }
                defence[i][j] = defParty[i][j];
            }
        }
        WheelWarPartyModifyVO modify = defDepend == -1 ? origin : result;
        modify.defenceDepend = defDepend;
        modify.ParseDefModify(defence);
    }

    /// <summary>
    /// Refreshes result from the current groups after edits; the depend values stay as last set.
    /// </summary>
    public void ParseResult()
    {
        result.ParseAtkModify(attack);
        result.ParseDefModify(defence);
    }

    /// <summary>
    /// Checks slot 0 of every group, attack first, and on the first empty one sets error to a
    /// localized message with the 1-based group number, so group index 1 reports 2.
    /// </summary>
    public bool IsLeadersEmpty(ref string error)
    {
        for (int i = 0; i < attack.Length; i++)
        {
            if (attack[i][0] == null)
            {
                error = DataStr.getString("ga.kof.error.noattackleader", new object[] { i + 1 });
                return true;
            }
        }
        for (int i = 0; i < defence.Length; i++)
        {
            if (defence[i][0] == null)
            {
                error = DataStr.getString("ga.kof.error.nodefendleader", new object[] { i + 1 });
                return true;
            }
        }
        return false;
    }
}


public class WheelWarArchivesVO : BaseVO
{
    public MirrorDeckItemVO[][][] archives;

    /// <summary>
    /// A null archives array or an out-of-range index makes this do nothing.
    /// </summary>
    public void Set(int index, MirrorDeckItemVO[][] value)
    {
        if(archives != null && index >= 0 && index < archives.Length)
        {
            archives[index] = value;
        }
    }

    /// <summary>
    /// Returns the stored archive, or a new 3-group array for a bad index or missing entry; null
    /// groups become 12-slot arrays, written into the stored archive itself when one exists. A
    /// stored archive with fewer than 3 groups keeps its length.
    /// </summary>
    public MirrorDeckItemVO[][] Get(int index)
    {
        MirrorDeckItemVO[][] result = null;
        if (archives != null && index >= 0 && index < archives.Length)
        {
            result = archives[index];
        }
        result = result ?? new MirrorDeckItemVO[3][];
        for (int i = 0; i < result.Length; ++i)
        {
            result[i] = result[i] ?? new MirrorDeckItemVO[12];
        }
        return result;
    }
}

public class WheelWarArchiveEditVO : BaseVO
{
    public MirrorDeckItemVO[][] archive;
}
