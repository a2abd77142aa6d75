/*
 * Punch object that the clown activates for 2 s. While punched is set and the clown is in play,
 * each other machine touching the trigger gets one upward push angled by the clown's flip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClownPunch : BaseBehaviour
{
    public ClownController parent;

    bool punched;

    /// <summary>
    /// Ids already pushed, kept for the component's lifetime, so a machine is pushed at most once
    /// even across later punches.
    /// </summary>
    Dictionary<int, BaseMachine> dicMachine = new Dictionary<int, BaseMachine>();

    public float speed = 300f;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    public void Punch()
    {
        this.gameObject.SetActive(true);
        StartCoroutine(DelayToDestroy());
        punched = true;
    }

    /// <summary>
    /// Force direction: unflipped, (0.25, 1) times speed 300 gives (75, 300); flipped gives (-75,
    /// 300).
    /// </summary>
    private Vector3 GetSpeed()
    {
        if (parent.flipped)
        {
            return new Vector2(-0.25f, 1) * speed;
        }
        else
        {
            return new Vector2(0.25f, 1) * speed;
        }
    }




    private IEnumerator DelayToDestroy()
    {
        yield return new WaitForSeconds(2f);
        this.gameObject.SetActive(false);
        punched = false;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (punched && parent.state == BaseMachine.MachineState.PLAY)
        {
            BaseMachine otherMachine = collision.gameObject.GetComponent<BaseMachine>();
            if (otherMachine != null)
            {
                // The id check keeps the clown itself from being pushed.
                if (parent.GetComponent<BaseMachine>().id != otherMachine.id && !dicMachine.ContainsKey(otherMachine.id))
                {
                    dicMachine.Add(otherMachine.id, otherMachine);
                    collision.gameObject.GetComponent<Rigidbody2D>().AddForce(GetSpeed());
                }
            }
        }
    }
}
