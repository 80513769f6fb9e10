/// <summary>The match scene.</summary>
public static partial class Scene02
{
	public static void Build()
	{
	}
}
