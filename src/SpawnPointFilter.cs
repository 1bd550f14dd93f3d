/// <summary>
/// Predicate deciding whether a spawn point qualifies.
/// </summary>
public delegate bool SpawnPointFilter(SpawnPoint spawnPoint);
