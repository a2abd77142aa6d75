/*
 * Trigger that pushes each entering machine with a Rigidbody2D along x by force_x times the
 * parent's x scale, so a mirrored tube pushes the other way.
 */
using UnityEngine;

public class FireTubeBullet : BaseBehaviour
{
    public int force_x;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<BaseMachine>() != null && other.GetComponent<Rigidbody2D>() != null)
        {
            other.GetComponent<Rigidbody2D>().AddForce(new Vector2(force_x * transform.parent.localScale.x, 0));
        }
    }
}
