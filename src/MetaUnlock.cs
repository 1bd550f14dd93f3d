/*
 * Lists the kinds of meta unlockable, and declares a parameterless callback for color changes.
 */
using Newtonsoft.Json;

public enum MetaUnlockableType
{
    Unknown,
    ColorScheme,
    Character,
    Ultimate,
    Weapon,
    Upgrade
}

public delegate void ColorsChangedHandler();
