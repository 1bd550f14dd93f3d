/// <summary>
/// Generic callbacks over items: one decides whether an item passes, the other gives its weight.
/// </summary>
public delegate bool ItemFilter<T>(T d);
public delegate float ItemWeight<T>(T d);
