using Sirenix.OdinInspector;

/// <summary>
/// Base of the components that work on a store: Start loads the store named after T and then calls
/// InitializeStore once. Subclasses set up their own fields first and call base.Start() last.
/// </summary>
public class StoreConsumer<T> : SerializedMonoBehaviour where T : Store
{
	public virtual void Start()
	{
		StoreManager.Load(typeof(T).Name, (store, errorCode) => InitializeStore((T)store));
	}

	public virtual void InitializeStore(T store)
	{
	}
}
