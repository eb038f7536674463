/// <summary>
/// Item with border type and gid, plus an empty overridable fixData hook.
/// </summary>
public class StorageItemVO
{
	public int		borderType;
	public int gid;
	public virtual void fixData(){}
}
