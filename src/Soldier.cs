/*
 * A Character subclass that keeps all base behaviour without any changes.
 */
using UnityEngine;

public class Soldier : Character
{
	
}
