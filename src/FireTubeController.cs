/*
 * Tube that fires at most once per setup cycle. Its first collision after InSetup, if it happens
 * in play with a different machine, shows the blast trigger for 1 s and plays its animation.
 */
using System.Collections;
using UnityEngine;

public class FireTubeController : BaseMachine
{
    public FireTubeBullet bullet;
    private bool theFirst;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    public override void InPlay()
    {
        base.InPlay();
    }

    public override void InSetup()
    {
        base.InSetup();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        theFirst = true;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (theFirst)
        {
            if (state == MachineState.PLAY && collision.gameObject.GetComponent<BaseMachine>() != null && collision.gameObject.GetComponent<BaseMachine>().id != id)
            {
                StartCoroutine(bulletControl());
                playAnim();
            }
            // theFirst is cleared on the first collision whether or not it qualified, so a
            // collision with a non-machine or during setup uses up the shot.
            theFirst = false;
        }
    }

    IEnumerator bulletControl()
    {
        bullet.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        bullet.gameObject.SetActive(false);
    }
}
