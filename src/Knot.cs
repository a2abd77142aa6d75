/*
 * A BaseBehaviour that carries only an integer id hidden from the inspector.
 */
using UnityEngine;

public class Knot : BaseBehaviour
{
    [HideInInspector]
    public int id;
}
