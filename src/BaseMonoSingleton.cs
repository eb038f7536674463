using UnityEngine;

/**
 * A MonoBehaviour the game keeps one of: Instance finds it in the scene, or makes a GameObject for it.
 * InitChild runs once, when the instance wakes up.
 */
public class BaseMonoSingleton<T> : MonoBehaviour where T : BaseMonoSingleton<T>
{
	private static T mInstance;
	private bool mInited;

	public static T Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<T>();
				if (mInstance == null)
				{
					mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				mInstance.Init();
			}
			return mInstance;
		}
	}

	protected virtual void Awake()
	{
		if (mInstance == null)
		{
			mInstance = (T)this;
		}
		if (mInstance == this)
		{
			Init();
		}
	}

	protected virtual void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	private void Init()
	{
		if (!mInited)
		{
			mInited = true;
			InitChild();
		}
	}

	/** the subclass's own set-up */
	protected virtual void InitChild()
	{
	}
}
