/**
 * One piece of equipment the player owns (or a reward that is one): its kind (subtype), level and stars,
 * the GvG class that can wear it and the part of the body it goes on. The player wears at most one
 * of each part (EquipmentFitView's four slots, in the order of Part).
 */
public class EquipmentData : RewardItemVO
{
	/** the slots, in the order of the fitting table */
	public enum Part
	{
		Helmet = 0,
		Weapon = 1,
		Boot = 2,
		Ring = 3,
	}

	public int level;
	public int star;
	/** the GvG class that can wear it (see ClassesMediator); -1: no class, any class can wear it */
	public int equipClass;
	public Part part;
	/** whether it is worn */
	public bool fitted;
	/** refining materials (common / rare) already put into the current level; both 0 right after a level up */
	public int CommonProgress;
	public int RareProgress;

	/**
	 * Whether the player wears it while playing the given class.
	 */
	public bool IsFitted(int playerClass)
	{
		return fitted && (equipClass < 0 || equipClass == playerClass);
	}

	public void SetFit(bool fit)
	{
		fitted = fit;
	}

	/**
	 * Whether the class the player plays now can wear it.
	 */
	public bool belongsToCurrentClass
	{
		get
		{
			if (equipClass < 0)
			{
				return true;
			}
			EquipmentProxy proxy = ApplicationFacade.Instance.RetrieveProxy(EquipmentProxy.NAME) as EquipmentProxy;
			return proxy != null && proxy.PlayersEquipments != null && equipClass == proxy.PlayersEquipments.PlayerClass;
		}
	}
}
