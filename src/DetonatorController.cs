using UnityEngine;

/// <summary>
/// Sets off the linked TNT only when a collision arrives while some collider is overlapping the
/// trigger.
/// </summary>
public class DetonatorController : MonoBehaviour
{
    private int is_stay = 0;
    public TntController tntController;

    public void OnTriggerEnter2D(Collider2D other)
    {
        is_stay++;
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        is_stay--;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (is_stay > 0)
        {
            tntController.runMachine();
        }
    }

}
