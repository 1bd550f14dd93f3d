/// <summary>
/// Callback for a health change: the health, the change delta and the damage that caused it.
/// </summary>
public delegate void HealthChangedHandler(Health health, float delta, Damage source);
