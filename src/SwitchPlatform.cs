/// <summary>
/// A platform that overrides nothing, so every member keeps Platform's behaviour.
/// </summary>
public class SwitchPlatform : Platform
{
}
