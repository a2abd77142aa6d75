/*
 * Belt edge that, once Run has been called, sets the velocity of each machine touching it to the
 * given speed on contact and on every frame of contact. Non-machines are left alone, and running
 * is never cleared in this class.
 */
using UnityEngine;

public class ConveyorEdge : BaseBehaviour
{
    Vector2 speed;
    bool running;

    public void Run(Vector2 speed)
    {
        this.speed = speed;
        this.running = true;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!running)
        {
            return;
        }
        if (collision.gameObject.GetComponent<BaseMachine>() == null)
        {
            return;
        }
        collision.rigidbody.velocity = this.speed;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (!running)
        {
            return;
        }
        if (collision.gameObject.GetComponent<BaseMachine>() == null)
        {
            return;
        }
        collision.rigidbody.velocity = this.speed;
    }
}
