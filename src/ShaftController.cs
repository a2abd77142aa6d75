/*
 * Pulley shaft that can be linked to one other shaft by a pair of drawn belt lines, and that
 * passes its spin on to that partner. Selecting or moving a shaft pushes click and move events.
 * Every shaft reacts by highlighting itself yellow when it is the subject, or red when it could
 * link to the subject. Connecting clears both shafts' old partners first, then links them to each
 * other. Only the initiating shaft owns the two line objects, which are repositioned each frame
 * and greyed when the shafts drift too far apart.
 */
using UnityEngine;

public class ShaftController : BaseBehaviour
{
    public GameObject highlight;

    /// <summary>
    /// The partner shaft, or null when unlinked; while linked, both shafts point at each other.
    /// </summary>
    private ShaftController connectingShaft;

    /// <summary>
    /// Set through InitFollow and run whenever this shaft is driven by its partner.
    /// </summary>
    private System.Action<Constant.SpinDirect, float> spinFollowAction;

    [HideInInspector]
    public int id;
    /// <summary>
    /// When either shaft has this set, ConnectAble refuses the pair.
    /// </summary>
    [HideInInspector]
    public bool startConnect = false;

    private Constant.SpinDirect direct;
    private float speed;
    private bool spinning;

    /// <summary>
    /// Only the shaft that started the link holds these. Its partner's stay null, so the partner
    /// never draws or tints the belt.
    /// </summary>
    private LineRenderer line1, line2;

    private Color COLOR_HIGHLIGHT = Color.red;
    private Color COLOR_CONNECT_ABLE = Color.red;
    private Color COLOR_SELECTED = Color.yellow;

    /// <summary>
    /// While true, Update pushes a move event every frame so other shafts refresh their highlights.
    /// </summary>
    private bool selecting = false;

    private BaseMachine machine;

    public override void Start()
    {
        base.Start();
        ShowHighlight(false);
    }

    public void InitFollow(System.Action<Constant.SpinDirect, float> spinFollowAction)
    {
        this.spinFollowAction = spinFollowAction;
    }

    /// <summary>
    /// Returns the link as a pair of ids for saving, or null when unlinked. Both partners produce a
    /// record, with the ids in opposite order.
    /// </summary>
    public GameData.ShaftConnectData GetShaftConnectData()
    {
        if(connectingShaft == null)
        {
            return null;
        }
        GameData.ShaftConnectData shaftConnectData = new GameData.ShaftConnectData();
        shaftConnectData.shaftId1 = id;
        shaftConnectData.shaftId2 = connectingShaft.id;
        return shaftConnectData;
    }

    /// <summary>
    /// Selecting drops any existing link on both sides. Only a call with firstShaft true broadcasts
    /// the click event.
    /// </summary>
    public void Select(bool firstShaft = true)
    {
        RemoveBothConnect();
        if (firstShaft)
        {
            ShaftClickData data = new ShaftClickData();
            data.shaft = this;
            data.click = true;
            PushEvent(data);
        }
        selecting = true;
    }

    public void UnSelect(bool firstShaft = true)
    {
        if (firstShaft)
        {
            ShaftClickData data = new ShaftClickData();
            data.click = false;
            PushEvent(data);
        }
        selecting = false;
    }

    /// <summary>
    /// Returns false without touching either link when the pair is too far apart or either shaft is
    /// mid-connect. Otherwise this shaft becomes the owner of the lines.
    /// </summary>
    public bool Connect(ShaftController shaft)
    {
        if (!ConnectAble(shaft))
        {
            return false;
        }

        // Clears the old links of both shafts and of their old partners, so none is left pointing
        // at a third shaft.
        RemoveBothConnect();

        if (shaft != null)
        {
            shaft.RemoveBothConnect();
            AddConnect(shaft);
            // The partner is linked without lines, so the belt is drawn only once.
            shaft.AddConnect(this, false);
        }

        return true;
    }

    private void AddConnect(ShaftController shaft, bool needAddLine = true)
    {
        connectingShaft = shaft;
        if (needAddLine)
        {
            AddLine();
        }
        ShowHighlight(false);
    }

    private void RemoveConnect()
    {
        RemoveLine();
        connectingShaft = null;
        ShowHighlight(false);
    }

    private void ShowHighlight(bool show = true, Color? color = null)
    {
        highlight.SetActive(show);
        if (show)
        {
            highlight.GetComponent<SpriteRenderer>().color = color.HasValue ? color.Value : Color.black;
        }
    }

    public bool IsConnect(ShaftController shaft)
    {
        return connectingShaft != null && connectingShaft == shaft;
    }

    public bool Connected()
    {
        return connectingShaft != null;
    }

    /// <summary>
    /// Creates two line objects under this shaft, one for each side of the belt, and positions them
    /// at once.
    /// </summary>
    private void AddLine()
    {
        GameObject lineObject1 = (GameObject)Instantiate(Resources.Load("Prefabs/Machines/WirePulley"));
        lineObject1.transform.parent = transform;
        lineObject1.transform.localScale = Vector2.one;
        line1 = lineObject1.GetComponent<LineRenderer>();

        GameObject lineObject2 = (GameObject)Instantiate(Resources.Load("Prefabs/Machines/WirePulley"));
        lineObject2.transform.parent = transform;
        lineObject2.transform.localScale = Vector2.one;
        line2 = lineObject2.GetComponent<LineRenderer>();

        MovingLine();
    }

    private void RemoveLine()
    {
        // Lines are destroyed only as a pair; on the partner side both are null and nothing
        // happens.
        if(line1 != null && line2 != null)
        {
            Destroy(line1.gameObject);
            Destroy(line2.gameObject);
            line1 = null;
            line2 = null;
        }
    }

    /// <summary>
    /// Clears the partner's side before its own, because RemoveConnect sets connectingShaft to
    /// null.
    /// </summary>
    public void RemoveBothConnect()
    {
        if(connectingShaft != null)
        {
            connectingShaft.RemoveConnect();
        }
        RemoveConnect();
    }

    private void MovingLine()
    {
        if (line1 == null || line2 == null)
        {
            return;
        }
        if (connectingShaft == null)
        {
            return;
        }
        float radius = GetComponent<CircleCollider2D>().radius;
        float otherRadius = connectingShaft.GetComponent<CircleCollider2D>().radius;

        Vector2 dir = connectingShaft.transform.position - transform.position;
        float lineAngle = Mathf.Atan2(dir.y, dir.x);

        Vector3 posStart = new Vector3(Mathf.Cos(lineAngle + Mathf.PI / 2) * radius, Mathf.Sin(lineAngle + Mathf.PI / 2) * radius) + transform.position;
        Vector3 posEnd = new Vector3(Mathf.Cos(lineAngle + Mathf.PI / 2) * otherRadius, Mathf.Sin(lineAngle + Mathf.PI / 2) * otherRadius) + connectingShaft.transform.position;
        line1.SetPosition(0, posStart);
        line1.SetPosition(1, posEnd);

        Vector3 posStart2 = new Vector3(Mathf.Cos(lineAngle - Mathf.PI / 2) * radius, Mathf.Sin(lineAngle - Mathf.PI / 2) * radius) + transform.position;
        Vector3 posEnd2 = new Vector3(Mathf.Cos(lineAngle - Mathf.PI / 2) * otherRadius, Mathf.Sin(lineAngle - Mathf.PI / 2) * otherRadius) + connectingShaft.transform.position;
        line2.SetPosition(0, posStart2);
        line2.SetPosition(1, posEnd2);

        CheckOverConnect();
    }

    /// <summary>
    /// Stores the direction and speed, then forwards them once to the partner via SpinFollow.
    /// SpinFollow does not forward any further, so the spin never echoes back.
    /// </summary>
    public void Spin(Constant.SpinDirect direct, float speed)
    {
        this.direct = direct;
        this.speed = speed;
        if (connectingShaft != null)
        {
            connectingShaft.SpinFollow(direct, speed);
        }
        spinning = true;
    }

    /// <summary>
    /// Receiving side of a link: the shaft spins with the given values and calls the follow
    /// callback if one is set.
    /// </summary>
    public void SpinFollow(Constant.SpinDirect direct, float speed)
    {
        this.direct = direct;
        this.speed = speed;
        spinning = true;

        if(spinFollowAction != null)
        {
            spinFollowAction(direct, speed);
        }
    }

    /// <summary>
    /// The shaft's x scale sign is kept equal to its parent's. Because the two negatives cancel,
    /// the shaft stays unmirrored in world space when its parent is flipped.
    /// </summary>
    void Update()
    {
        if(transform.parent.localScale.x < 0)
        {
            if(transform.localScale.x > 0)
            {
                transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            }
        }
        else if(transform.parent.localScale.x > 0)
        {
            if(transform.localScale.x < 0)
            {
                transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            }
        }

        MovingLine();
        if (spinning)
        {
            // Rotation sense is swapped when the parent is mirrored on x, because the parent's
            // negative scale reverses how a z rotation appears on screen. Speed is in degrees per
            // second.
            if(direct == Constant.SpinDirect.CLOCKWISE)
            {
                if (transform.parent.localScale.x > 0)
                {
                    gameObject.transform.Rotate(Vector3.back * speed * Time.deltaTime);
                }
                else
                {
                    gameObject.transform.Rotate(Vector3.forward * speed * Time.deltaTime);
                }
            }
            else
            {
                if(transform.parent.localScale.x > 0)
                {
                    gameObject.transform.Rotate(Vector3.forward * speed * Time.deltaTime);
                }
                else
                {
                    gameObject.transform.Rotate(Vector3.back * speed * Time.deltaTime);
                }
            }
            
        }

        if (selecting)
        {
            ShaftMoveData data = new ShaftMoveData();
            data.shaft = this;
            PushEvent(data);
        }
    }

    /// <summary>
    /// Two shafts may link only when neither is mid-connect and their centers are closer than the
    /// maximum link distance; a distance exactly at the limit is refused.
    /// </summary>
    public bool ConnectAble(ShaftController other)
    {
        if (startConnect || other.startConnect)
        {
            return false;
        }

        return Vector2.Distance(other.transform.position, transform.position) < Constant.MAX_DISTANCE_ALOW_CONNECT_SHAFT;
    }

    /// <summary>
    /// True once a linked pair reaches or passes the limit, the same boundary ConnectAble rejects.
    /// </summary>
    public bool OverConnect()
    {
        if(connectingShaft == null)
        {
            return false;
        }

        if(connectingShaft!= null)
        {
            return Vector2.Distance(connectingShaft.transform.position, transform.position) >= Constant.MAX_DISTANCE_ALOW_CONNECT_SHAFT;
        }

        return true;
    }

    /// <summary>
    /// With checkBoth the partner is checked too, but only a shaft holding the lines recolors them.
    /// Lines turn faint grey at 0.4 alpha when the shafts are too far apart, and darker opaque grey
    /// otherwise.
    /// </summary>
    public void CheckOverConnect(bool checkBoth = true)
    {
        if (checkBoth && connectingShaft != null)
        {
            connectingShaft.CheckOverConnect(false);
        }
        if(line1 == null || line2 == null)
        {
            return;
        }
        if (OverConnect())
        {
            Color color = new Color(0.7f, 0.7f, 0.7f);
            color.a = 0.4f;
            line1.materials[0].SetColor("_EmissionColor", color);
            line2.materials[0].SetColor("_EmissionColor", color);
        }
        else
        {
            Color color = new Color(0.3f, 0.3f, 0.3f);
            color.a = 1;
            line1.materials[0].SetColor("_EmissionColor", color);
            line2.materials[0].SetColor("_EmissionColor", color);
        }
    }

    /// <summary>
    /// Caches the parent's machine when one is present; otherwise it returns the last cached
    /// machine, which may be null.
    /// </summary>
    public BaseMachine GetAttachedMachine()
    {
        if (transform.parent.GetComponent<BaseMachine>() != null){
            machine = transform.parent.GetComponent<BaseMachine>();
        }
        return machine;
    }

    /// <summary>
    /// On a click, the clicked shaft turns yellow and every other shaft turns red if it could link
    /// to it; otherwise no highlight is shown. An unselect clears all highlights.
    /// </summary>
    [Event("SHAFT_CLICK", true)]
    public void EventShaftClick(ShaftClickData data)
    {
        if (data.click)
        {
            if (data.shaft.id == id)
            {
                ShowHighlight(true, COLOR_SELECTED);
            }
            else
            {
                if (ConnectAble(data.shaft))
                {
                    ShowHighlight(true, COLOR_CONNECT_ABLE);
                }
                else
                {
                    ShowHighlight(false);
                }
            }
        }
        else
        {
            ShowHighlight(false);
        }
    }

    /// <summary>
    /// Applies the same rule as the click handler, re-run every frame while a shaft is selected so
    /// highlights follow its position.
    /// </summary>
    [Event("SHAFT_MOVE", true)]
    public void EventShaftMove(ShaftMoveData data)
    {
        if (data.shaft.id == id)
        {
            ShowHighlight(true, COLOR_SELECTED);
        }
        else
        {
            if (ConnectAble(data.shaft) && !startConnect)
            {
                ShowHighlight(true, COLOR_CONNECT_ABLE);
            }
            else
            {
                ShowHighlight(false);
            }
        }
    }
}
