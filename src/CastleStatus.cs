/**
 * The state of a castle in the castle siege event (CastleInfoVO.status, CastleBaseInfoVO.status):
 * after a declaration of war it is prepared for the siege, fought for, then recovers (attack failed)
 * or is claimed by a guild (taken), and stays protected for a while before it can be attacked again.
 */
public enum CastleStatus
{
	DEFAULT = 0,
	PREPARE = 1,
	COMBAT = 2,
	RECOVER = 3,
	CLAIMING = 4,
	PROTECTION = 5
}
