/// <summary>
/// Hooks that an object implements for respawning and despawning.
/// </summary>
public interface IRecyclable
{
    void Respawn();
    void Despawn();
}
