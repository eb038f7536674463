/**
 * Foil cost for one tier (GDSVO.foil): common and rare material per card star.
 */
public class GDS_FoilVO
{
	public int CommonStar1;
	public int CommonStar2;
	public int CommonStar3;
	public int CommonStar4;
	public int CommonStar5;
	public int CommonStar6;
	public int CommonStar7;
	public int CommonStar8;
	public int CommonStar9;

	public int RareStar1;
	public int RareStar2;
	public int RareStar3;
	public int RareStar4;
	public int RareStar5;
	public int RareStar6;
	public int RareStar7;
	public int RareStar8;
	public int RareStar9;
}
