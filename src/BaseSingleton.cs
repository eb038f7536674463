/// <summary>
/// Creates one T for each closed generic type on the first Instance read, calls Init on it, and
/// returns that same object afterwards.
/// </summary>
public abstract class BaseSingleton<T> where T:BaseSingleton<T>,new() {

    private static T _instance;

    protected BaseSingleton()
    {
    }

    public static T Instance {
        get {
            if (_instance == null) {
                _instance = new T();
                _instance.Init();
            }
            return _instance;
        }
    }

    protected virtual void Init()
    {
    }
}
