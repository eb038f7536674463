/**
 * An always-there MonoBehaviour to run the helpers' coroutines on (see InstantiateHelper).
 */
public class DevlopMono : BaseMonoSingleton<DevlopMono>
{
	protected override void InitChild()
	{
		DontDestroyOnLoad(gameObject);
	}
}
