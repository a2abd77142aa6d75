/*
 * Ball that is a static body in setup and a dynamic body in play. It plays its sound on collisions
 * with relative speed above 2, and playAudio sounds only in PLAY.
 */
using UnityEngine;

public class BaseketballController : BaseMachine
{
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    public override void InPlay()
    {
        base.InPlay();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

    public override void InSetup()
    {
        base.InSetup();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > 2)
        {
            playAudio();
        }
    }
}
