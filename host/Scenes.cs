using UnityEngine;

/// <summary>Builds the named scene: its objects, their scripts and the references between them.</summary>
public static class Scenes
{
	public static void Build(string name)
	{
		if (name == "Scene01") Scene01.Build();
		else if (name == "Scene02") Scene02.Build();
		else Debug.Log("no scene " + name);
	}
}
