/// <summary>
/// Callback that handles one interpreter command, given as an array of strings.
/// </summary>
public delegate void InterpreterCommandHandler(string[] command);
