/*
 * Clown driven by its shaft. Each shaft callback, whatever its direction and speed, starts a
 * coroutine that waits 1.5 s, then throws the punch and plays animation and sound. The body is
 * kinematic in setup.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClownController : BaseMachine
{
    public ClownPunch punch;
    public ShaftController shaft;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        shaft.InitFollow((direct, speed) =>
        {
            StartCoroutine(DelayToPunch());
        });
    }

    public override void InPlay()
    {
        base.InPlay();
    }

    public override void InSetup()
    {
        base.InSetup();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }
    private IEnumerator DelayToPunch()
    {
        yield return new WaitForSeconds(1.5f);
        punch.Punch();
        playAnim();
        playAudio();
    }
}
