/*
 * Base component for parts placed on a machine board. It allocates ids, saves and restores
 * transform and permission flags through MachineData, joins and leaves the board, and mirrors
 * itself by the sign of its x scale. It also snaps to the grid while the board is in setup and
 * tracks a SETUP or PLAY state that subclasses extend through InSetup, InPlay and runMachine.
 * Awake takes the board from GameManager and parents under it, so local positions are board space;
 * Start then enters SETUP. Ids come from a static counter and registry shared by every instance.
 */
using Newtonsoft.Json;
using Spine.Unity;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using static GameData;

public class BaseMachine : BaseBehaviour
{
    public MachineType machineType;
    public bool rotateAble, scaleAble, flipAble, collectStarAble, overloadOtherAble;

    [HideInInspector]
    public bool flipped = false;

    [HideInInspector]
    public bool startMachine;

    public int id;

    /// <summary>
    /// Shared by all machines: genId is the last number handed out, and dicId holds every id
    /// registered by GenId or ParseData. RemoveFromBoard does not take an entry out.
    /// </summary>
    public static int genId = 0;
    public static Dictionary<int, int> dicId = new Dictionary<int, int>();

    public bool moveAble = true;
    /// <summary>
    /// Footprint in grid cells. An odd count centres the machine on a half cell in CalcTitlePos; an
    /// even count puts it on a cell line.
    /// </summary>
    public int titleX = 1, titleY = 1;


    [HideInInspector]
    protected MachineBoard board;

    [HideInInspector]
    public MachineState state;
    AudioSource audioSource;
    public SkeletonAnimation skeletonAnimation;

    [HideInInspector]
    public bool isSelected, inHint;

    public enum MachineState
    {
        SETUP, PLAY
    }

    public void Awake()
    {
        if (GameManager.board != null)
        {
            board = GameManager.board;
        }
        if (GameManager.board != null)
            transform.parent = GameManager.board.transform;
    }

    public override void Start()
    {
        base.Start();
        InSetup();
    }

    /// <summary>
    /// Turns this machine into a translucent hint ghost. The root sprite gets alpha 0.3, direct
    /// children's sprites and Spine skeletons get alpha 0.2, and root and child colliders are
    /// disabled so the ghost does not collide.
    /// </summary>
    public void InHint()
    {
        inHint = true;

        if (GetComponent<SpriteRenderer>() != null)
        {
            var colorHint = GetComponent<SpriteRenderer>().color;
            colorHint.a = 0.3f;
            GetComponent<SpriteRenderer>().color = colorHint;
        }

        // The root's colliders are disabled whether or not it has a SpriteRenderer.
        var rootColliders = GetComponents<Collider2D>();
        if (rootColliders != null && rootColliders.Length > 0)
        {
            foreach (var col in rootColliders)
            {
                col.enabled = false;
            }
        }

        // Iterating a Transform visits only direct children, so grandchildren keep their colour
        // and colliders.
        foreach (Transform tr in transform)
        {
            if (tr.GetComponent<SpriteRenderer>() != null)
            {
                var childColor = tr.GetComponent<SpriteRenderer>().color;
                childColor.a = 0.2f;
                tr.GetComponent<SpriteRenderer>().color = childColor;
            }

            if (tr.GetComponent<SkeletonAnimation>() != null)
            {
                var childColor = tr.GetComponent<SkeletonAnimation>().skeleton.GetColor();
                childColor.a = 0.2f;
                tr.GetComponent<SkeletonAnimation>().skeleton.SetColor(childColor);
            }

            var colliders = tr.GetComponents<Collider2D>();
            if (colliders != null && colliders.Length > 0)
            {
                foreach (var col in colliders)
                {
                    col.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Takes the next counter value not already in dicId. Example: ParseData registered ids 1 and 2
    /// while genId is 0, so the loop tries 1, then 2, then takes 3.
    /// </summary>
    public void GenId()
    {
        while (true)
        {
            id = Interlocked.Increment(ref genId);
            if (!dicId.ContainsKey(id))
            {
                dicId.Add(id, id);
                break;
            }
        }

        // The shaft copies the id at its first lookup, which may have happened before this id was
        // chosen, so it is re-stamped here.
        if (GetAttachedShaft() != null)
        {
            GetAttachedShaft().id = id;
        }
    }
    /// <summary>
    /// Snapshot for saving, which ParseData reads back. Only z rotation is kept, the scale keeps
    /// its flip sign, and subclass state travels as the GetOptionData string.
    /// </summary>
    public MachineData GetMachineData()
    {


        return new MachineData()
        {
            id = id,
            machineType = machineType,
            rotationZ = transform.localRotation.eulerAngles.z,
            scale = new Vec(transform.localScale),
            pos = new Vec(transform.localPosition),
            moveAble = moveAble,
            rotateAble = rotateAble,
            scaleAble = scaleAble,
            flipped = flipped,
            optionData = GetOptionData()
        };
    }

    public GameData.ShaftConnectData GetShaftConnectData()
    {

        var shaft = GetAttachedShaft();
        if (shaft != null)
        {
            return shaft.GetShaftConnectData();
        }
        return null;
    }

    /// <summary>
    /// Restores a saved machine. hintMode skips id registration, so hint ghosts take no id.
    /// </summary>
    public void ParseData(MachineData data, bool hintMode = false)
    {
        if (!hintMode)
        {
            if (data.id == 0)
            {
                GenId();
            }
            else
            {
                id = data.id;
                // Dictionary.Add throws if the id is already registered, so each saved id must be
                // unique among loaded machines.
                dicId.Add(id, id);
            }
        }

        transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, data.rotationZ));

        moveAble = data.moveAble;
        rotateAble = data.rotateAble;
        scaleAble = data.scaleAble;

        flipped = data.flipped;

        if (data.pos != null)
        {
            transform.localPosition = new Vector2(data.pos.x, data.pos.y);
        }
        
        if(data.scale != null)
        {
            transform.localScale = new Vector2(data.scale.x, data.scale.y);
        }

        // Flip comes after the scale is restored because HandlerFlip reads localScale.x and
        // rewrites only its sign.
        if (flipAble)
        {
            HandlerFlip();
        }

        SetOptionData(data.optionData);
    }

    protected virtual string GetOptionData() { return null; }
    protected virtual void SetOptionData(string optionData) { }

    /// <summary>
    /// Outside editor mode a start machine cannot move; in any mode it cannot rotate or scale.
    /// Passing false only clears the flag and leaves those permissions unchanged.
    /// </summary>
    public void SetStartMachine(bool startMachine)
    {
        this.startMachine = startMachine;

        if (startMachine)
        {
            if (!GameManager.editorMode.enable)
            {
                moveAble = false;
            }


            rotateAble = false;
            scaleAble = false;

        }

    }

    /// <summary>
    /// The board field is set before AddMachine, so it is already in place during that call.
    /// </summary>
    public void JoinToBoard(MachineBoard board, bool joinFromBox = true)
    {
        this.board = board;
        this.board.AddMachine(this,joinFromBox);
    }

    public void RemoveFromBoard()
    {
        board.RemoveMachine(this);
    }


    public void RemoveAndDestroy()
    {
        RemoveFromBoard();
        Destroy(this.gameObject);
    }

    public virtual void RemoveClick()
    {
        RemoveFromBoard();
    }

    public void FlipClick()
    {
        flipped = !flipped;
        HandlerFlip();
    }

    /// <summary>
    /// Sets the sign of the x scale from flipped and keeps its magnitude. With x -1.5, flipped
    /// false gives 1.5 and flipped true gives -1.5; a zero x scale stays zero.
    /// </summary>
    public virtual void HandlerFlip()
    {
        float scale = Mathf.Abs(transform.localScale.x) > 0 ? Mathf.Abs(transform.localScale.x) : -transform.localScale.x;
        if (flipped)
        {
            transform.localScale = new Vector2(-scale, transform.localScale.y);
        }
        else
        {
            transform.localScale = new Vector2(scale, transform.localScale.y);
        }
    }

    public virtual void RotateClick()
    {
        if (board != null)
        {
            board.CheckPlaceMachineAble();
        }
    }
    public virtual void ScaleClick()
    {
    }

    public virtual void Rotate()
    {

    }

    public virtual void Scale()
    {

    }

    /// <summary>
    /// Returns true when the attached shaft reports an over-connection and both its connections
    /// have been removed. Returns false when there is no shaft or no over-connection.
    /// </summary>
    public virtual bool CheckOverAndRemoveConnectShaft()
    {
        var shaft = GetAttachedShaft();
        if (shaft!=null && shaft.OverConnect())
        {
            shaft.RemoveBothConnect();
            return true;
        }
        return false;
    }

    public bool AttachButtonAble()
    {
        return moveAble || rotateAble || scaleAble || flipAble || GetAttachedShaft() != null;
    }

    [JsonIgnore]
    ShaftController attachedShaft;
    [JsonIgnore]
    Knot knot;

    public virtual void InBox()
    {
        state = MachineState.SETUP;
    }

    public virtual void InPlay()
    {
        state = MachineState.PLAY;
    }

    public virtual void InSetup()
    {
        state = MachineState.SETUP;
    }

    /// <summary>
    /// Finds the child named Shaft once, caches it and stamps it with the current id. Without such
    /// a child it returns null and searches again on each call; GetAttachedKnot does the same for
    /// Knot, and GenId does not re-stamp the knot.
    /// </summary>
    public ShaftController GetAttachedShaft()
    {
        if(attachedShaft!=null)
        {
            return attachedShaft;
        }

        Transform tran = transform.Find("Shaft");
        if (tran != null)
        {
            attachedShaft = tran.GetComponent<ShaftController>();
            attachedShaft.id = id;
            return attachedShaft;
        }

        return null;
    }

    public Knot GetAttachedKnot()
    {
        if (knot != null)
        {
            return knot;
        }

        Transform tran = transform.Find("Knot");
        if (tran != null)
        {
            knot = tran.GetComponent<Knot>();
            knot.id = id;
            return knot;
        }
        return null;
    }

    /// <summary>
    /// Checks only colliders on this object itself, not on its children.
    /// </summary>
    public bool HasCollider(Collider2D col2d)
    {
        Collider2D[] cols = GetComponents<Collider2D>();
        if (cols != null)
        {
            foreach (var col in cols)
            {
                if (col == col2d)
                {
                    return true;
                }

            }
        }

        return false;
    }

    Vector2 lastPos = Vector2.zero;

    /// <summary>
    /// A power source being dragged in setup broadcasts its position, so electric parts answer and
    /// link to it or unlink from it.
    /// </summary>
    protected void PushPowerMove()
    {
        if (isSelected && state == MachineState.SETUP)
        {
            EventPowerMove eventPowerMove = new EventPowerMove();
            eventPowerMove.machine = this;
            PushEvent(eventPowerMove);
        }
    }

    /// <summary>
    /// While the board is in setup, any change of position is snapped to the grid. Storing the
    /// snapped position stops it from snapping every frame. board must already be set by Awake or
    /// JoinToBoard.
    /// </summary>
    public void Update()
    {
        if(board.state == BoardState.SETTUP)
        {
            if ((lastPos.x == transform.localPosition.x &&lastPos.y == transform.localPosition.y) == false)
            {
                transform.localPosition = CalcTitlePos(transform.localPosition);
                lastPos = transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Snaps a board-local position to the cell grid. Example with cell size 1, titleX 1 and pos.x
    /// 2.3: floor(2.3) is 2, plus the 0.5 offset gives 2.5; with titleX 2 the result is 2. Negative
    /// values floor downward, so -0.3 snaps to -0.5 for an odd footprint.
    /// </summary>
    public Vector2 CalcTitlePos(Vector2 pos)
    {
        var tx = titleX % 2 == 0 ? 0 : 0.5f;
        var ty = titleY % 2 == 0 ? 0 : 0.5f;

        // A quarter turn swaps the footprint axes, so the half-cell offsets swap too; eulerAngles
        // reports a quarter turn the other way as 270.
        if (transform.localRotation.eulerAngles.z == 90 || transform.localRotation.eulerAngles.z == 270)
        {
            var tmp = tx;
            tx = ty;
            ty = tmp;
        }

        // Both axes divide and multiply by titleSizeXInWorld.
        float midPosX = Mathf.FloorToInt((pos.x) / board.titleSizeXInWorld)  + tx;
        float midPosY = Mathf.FloorToInt((pos.y) / board.titleSizeXInWorld)  + ty;

        return new Vector2(
                board.titleSizeXInWorld * midPosX, board.titleSizeXInWorld * midPosY);
    }

    /// <summary>
    /// Caches the AudioSource on first use and does nothing if there is none. Sound starts only in
    /// PLAY, when not already playing and when sound is on.
    /// </summary>
    public void playAudio()
    {
        if (audioSource == null)
        {
            if (GetComponent<AudioSource>() != null)
            {
                audioSource = GetComponent<AudioSource>();
            }
            else
            {
                return;
            }
        }
        if (state == MachineState.PLAY && !audioSource.isPlaying && SoundManager.IsOnSound())
        {
            audioSource.Play();
        }
    }

    public void playAudio(bool loop)
    {
        if (audioSource == null)
        {
            if (GetComponent<AudioSource>() != null)
            {
                audioSource = GetComponent<AudioSource>();
            }
            else
            {
                return;
            }
        }
        // The loop flag is set even when the play conditions fail, so it applies to the next Play.
        audioSource.loop = loop;
        if (state == MachineState.PLAY && !audioSource.isPlaying && SoundManager.IsOnSound())
        {
            audioSource.Play();
        }
    }
    public void stopAudio()
    {
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Uses Spine track 0, replacing whatever animation that track was playing.
    /// </summary>
    public void playAnim(string nameAnim, bool loop)
    {
        skeletonAnimation.state.SetAnimation(0, nameAnim, loop);
    }
    public void playAnim()
    {
        skeletonAnimation.state.SetAnimation(0, "animation", false);
    }

    public virtual void runMachine()
    {

    }

    public void PushTarget(TargetType targetType)
    {
        CompleteTargetData data = new CompleteTargetData();
        data.targetType = (int)targetType;
        PushEvent(data);
    }
}
