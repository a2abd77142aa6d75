/*
 * Weight that is static in setup and dynamic in play. It plays its sound on collision with
 * anything not tagged "seesaw", and playAudio sounds only in PLAY.
 */
using UnityEngine;

public class DumbbellController : BaseMachine
{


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
        if (!(collision.gameObject.tag.Equals("seesaw")))
        {
            playAudio();
        }
    }
}
