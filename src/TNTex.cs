/*
 * Trigger around a TNT that reacts only while the board runs. Bullets and dumbbells detonate it
 * instantly and are hidden, while a rocket lights its normal fuse.
 */
using UnityEngine;

public class TNTex : MonoBehaviour
{
    public TntController tntController;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (GameManager.board.state == BoardState.RUN)
        {
            if (other.gameObject.tag.Equals("Bullet") || other.gameObject.tag.Equals("Dumbbell"))
            {
                tntController.Explosive();
                other.gameObject.SetActive(false);
            }
            else if (other.gameObject.tag.Equals("Rocket"))
            {
                tntController.runMachine();
            }
        }
    }
}
