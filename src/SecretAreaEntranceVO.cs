/// <summary>
/// Carries secret area entrance counters: ticket ids and counts, loss and attendance limits, shown
/// drops and reward state.
/// </summary>
public class SecretAreaEntranceVO : BaseVO
{
    public int ticket_id ;
    public int reset_need_ticket ;
    public int have_ticket ;
    public int lose_times ;
    public int can_lose ;
    public int attend_times ;
    public int can_attend ;
    public int[] show_drops ; //掉落展示
    public int is_reward; //0未领取 1已领取 

}
