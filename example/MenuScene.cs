// The menu scene "game", as its scene file would hold it.
using UnityEngine;

public static class MenuScene
{
	public static void Build() { }
}
