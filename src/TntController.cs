/*
 * TNT machine with a fuse. Setup re-arms it and shows the idle fuse. The first runMachine call
 * while playing starts a 0.6 s fuse for the detonator type, or a 2 s fuse otherwise. When the fuse
 * ends, the fuse and box hide, the blast object is enabled, sound and animation play, and an
 * explode goal is reported.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class TntController : BaseMachine
{
    /// <summary>
    /// True while armed. It is cleared on the first trigger, so later calls do nothing until the
    /// next setup.
    /// </summary>
    private bool theFirst;
    public GameObject explosive;
    public TntType tntType;
    public SkeletonAnimation der;
    public GameObject box;

    public override void InSetup()
    {
        base.InSetup();
        theFirst = true;
        playAnim("idle", false);
        der.state.SetAnimation(0, "idle", false);
        der.gameObject.SetActive(true);
    }

    public override void runMachine()
    {
        if (theFirst && state == MachineState.PLAY)
        {
            theFirst = false;
            if (tntType == TntType.TNT_Detonator)
            {
                StartCoroutine(DelayToExplode(0.6f));
            }
            else
            {
                StartCoroutine(DelayToExplode(2));
            }
        }
    }

    /// <summary>
    /// Blows up at once, skipping the fuse animation, and bypasses the play-state check; like the
    /// fuse, only once per setup.
    /// </summary>
    public void Explosive()
    {
        if (theFirst)
        {
            theFirst = false;
            StartCoroutine(DelayToExplode(0f));
        }
    }

    public IEnumerator DelayToExplode(float timeDelay)
    {
        // A zero delay hides the fuse at once instead of playing its animation.
        if (timeDelay > 0)
        {
            der.state.SetAnimation(0, "animation", false);
        }
        else
        {
            der.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(timeDelay);
        der.gameObject.SetActive(false);
        if (box != null)
        {
            this.box.SetActive(false);
        }
        explosive.SetActive(true);
        playAudio();
        playAnim("animation", false);
        PushTarget(TargetType.EXPLODE_TNT);
    }
}
