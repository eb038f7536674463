/// <summary>
/// 多容器: a container of several slots stepped through one at a time (see BaseMulitContainer).
/// </summary>
public interface IMulitContainer
{
	int MaxCount { get; }

	int CurIndex { get; }

	void Reset();

	object GetNextItem();

	object GetPrevItem();
}
