/*
 * Glove that, on any collision in play, disables its circle collider, becomes dynamic and is
 * pushed by a force of 250 toward negative x. InSetup restores the collider's radius, offset and
 * enablement.
 */
using UnityEngine;

public class BoxingGloves : BaseMachine
{
    public CircleCollider2D box2d;
    public new Rigidbody2D rigidbody;

    public override void InSetup()
    {
        base.InSetup();
        box2d.radius = 0.25f;
        box2d.offset = new Vector2(-0.2f, 0);
        box2d.enabled = true;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (state == MachineState.PLAY)
        {
            box2d.enabled = false;
            rigidbody.bodyType = RigidbodyType2D.Dynamic;
            rigidbody.AddForce(new Vector2(-250, 0));
        }

    }
}
