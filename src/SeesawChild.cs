/*
 * A MonoBehaviour that holds only a public SeesawController reference.
 */
using UnityEngine;

public class SeesawChild : MonoBehaviour 
{
    public SeesawController parrent;
}
