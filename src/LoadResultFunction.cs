/// <summary>
/// Receives the raw record read from a console save slot.
/// </summary>
public delegate void LoadResultFunction(string content);
