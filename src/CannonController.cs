/*
 * Cannon whose first runMachine call in play starts the line animation, fires its own animation
 * 1.5 s later, and after another 0.5 s launches the bullet. To launch, it disables the cannon's
 * collider, makes the bullet dynamic and pushes it horizontally with a force of 1100. InSetup
 * rearms it and resets both animations to idle.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class CannonController : BaseMachine
{
    public Rigidbody2D bullet;
    private PolygonCollider2D polygonCollider2D;
    bool theFirst;
    public SkeletonAnimation line;

    public override void InSetup()
    {
        base.InSetup();
        polygonCollider2D = GetComponent<PolygonCollider2D>();
        polygonCollider2D.enabled = true;
        theFirst = true;
        // The bullet is moved back to its muzzle position and reactivated on every setup, so a
        // fired bullet returns.
        bullet.gameObject.transform.localPosition = new Vector3(0.318f, -0.194f, 0);
        bullet.gameObject.SetActive(true);
        playAnim("idle", false);
        line.state.SetAnimation(0, "idle", false);
    }

    public override void runMachine()
    {
        if (theFirst && state == MachineState.PLAY)
        {
            StartCoroutine(DelayToFire());
            theFirst = false;
        }
    }

    private IEnumerator DelayToFire()
    {
        line.state.SetAnimation(0, "animation", false);
        yield return new WaitForSeconds(1.5f);
        playAnim("animation", false);
        yield return new WaitForSeconds(0.5f);
        polygonCollider2D.enabled = false;
        bullet.bodyType = RigidbodyType2D.Dynamic;
        // Only an x scale of exactly 1 fires toward negative x. Any other value, including a
        // resized positive one such as 1.5, fires toward positive x.
        if (transform.localScale.x == 1)
        {
            bullet.AddForce(new Vector2(-1100, 0));
        }
        else
        {
            bullet.AddForce(new Vector2(1100, 0));
        }
        playAudio();
        PushTarget(TargetType.CANON_FIRE);
    }
}
