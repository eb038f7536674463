/**
 * Something that holds data it can drop when its module is left.
 */
public interface IRelease
{
	void Release();
}
