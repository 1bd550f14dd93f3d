/*
 * Platform built on the Kartridge native bindings. Initialize registers this object as the target
 * for native callbacks, relaunches through Kartridge if the binding requests it, then starts the
 * API and registers the event listener. Update must be called regularly so the API can deliver the
 * events that fill in the username, user id and auth token.
 */
using Kongregate;
using UnityEngine;

[CreateAssetMenu(fileName = "Kartridge", menuName="Platforms/Kartridge")]
public class KartridgePlatform : Platform
{
	string username = "";
	uint userId = 0;
	string authToken = "";

	static KartridgePlatform _instance;

	public override void Initialize()
	{
		// Set before any binding call because the static event callback reaches this object
		// through _instance.
		_instance = this;

		base.Initialize();

		if(KartridgeBindings.KongregateAPI_RestartWithKartridgeIfNeeded(302406u))
		{
			Debug.Log("Re-launching via Kartridge");
			// Quit because we just launched a new Kartridge.
			Application.Quit();
		}
		if (KartridgeBindings.KongregateAPI_Initialize(null))
		{
			// Register an Event Listener to be async informed of various events
			KartridgeBindings.KongregateAPI_SetEventListener(OnKongregateEvent);

			Initialized = true;
			Debug.Log("Initialized Kartridge Platform");
		}
		else
		{
			Debug.LogError("Failed Initializing Kartridge");
		}
	}

	public override void Dispose()
	{
		Debug.Log("Shutting down the Kongregate API");
		KartridgeBindings.KongregateAPI_Shutdown();
	}

	public override void Update()
	{
		KartridgeBindings.KongregateAPI_Update();
	}

	public override string GetDisplayName()
	{
		return username;
	}

	public override string GetUserId()
	{
		return userId.ToString();
	}

	[MonoPInvokeCallback(typeof(KartridgeBindings.KongregateEventListener))]
	static void OnKongregateEvent(string name, string payload)
	{
		// Native code can call only a static function, so this forwards the event to the last
		// initialized instance.
		_instance.HandleKongregateEvent(name, payload);
	}

	void HandleKongregateEvent(string name, string payload)
	{
		Debug.Log("[Event:" + name + "] - " + payload);

		// Until a user event arrives, the display name is empty and the user id reads as 0.
		if(name == "user")
		{
			username = KartridgeBindings.KongregateServices_GetUsername();
			userId = KartridgeBindings.KongregateServices_GetUserId();
			Debug.Log("UserId: " + userId);
		}
		else if(name == "auth_token")
		{
			authToken = KartridgeBindings.KongregateServices_GetGameAuthToken();
		}
	}

	public override void PostStat(string id, int value)
	{
		Debug.Log("PostStat: " + id + " = " + value);
		KartridgeBindings.KongregateStats_Submit(id, value);
	}
}
