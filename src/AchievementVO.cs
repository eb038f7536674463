/// <summary>
/// Holds the achievement item list and a claim reply with its success flag and ID.
/// </summary>
public class AchievementVO : BaseVO
{
	public AchievementItemVO[] items;
}

public class AchievementClaimVO : BaseVO
{
	public bool bClaimSuccessfully;
	public int ID;
}
