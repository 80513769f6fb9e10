/// <summary>Builds the named scene: its objects, their scripts and the references between them.</summary>
public static class Scenes
{
	public static void Build(string name)
	{
	}
}
