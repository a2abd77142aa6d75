/*
 * Counts the colliders currently inside its trigger. When a physical collision arrives while at
 * least one overlap exists, it starts the linked TNT.
 */
using UnityEngine;

public class DetonatorController : MonoBehaviour
{
    private int overlap_count = 0;
    public TntController tntController;

    public void OnTriggerEnter2D(Collider2D other)
    {
        overlap_count++;
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        overlap_count--;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (overlap_count > 0)
        {
            tntController.runMachine();
        }
    }

}
