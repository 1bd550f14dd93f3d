/// <summary>
/// Callback signature that receives the dash action an event concerns.
/// </summary>
public delegate void DashEventHandler(DashAction action);
