/*
 * Class attribute holding a prefab resource path and a sibling index.
 */
using System;

[System.AttributeUsage (System.AttributeTargets.Class, Inherited = true)]
public class PrefabAttribute : Attribute
{
	public string name;
	public int siblingIndex;
}
