/*
 * Base for level goal objects. On start it hides its sprite outside editor mode, and GenId hands
 * out increasing ids from one static counter shared by every subclass.
 */
using UnityEngine;
using System.Threading;

public class BaseTarget : BaseBehaviour
{
    public static int genId = 0;

    [HideInInspector]
    public int id;

    [HideInInspector]
    public TargetType type;

    public override void Start()
    {
        base.Start();
        if(!GameManager.editorMode.enable && GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void GenId()
    {
        id = Interlocked.Increment(ref genId);
    }
}
