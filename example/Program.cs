// The start: plays the host's part, as the Unity engine would when it loads the first scene.
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
