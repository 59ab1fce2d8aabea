// A level's scene, as its scene file would hold it.
using UnityEngine;

public static class LevelScene
{
	public static void Build(Level level) { }
}
