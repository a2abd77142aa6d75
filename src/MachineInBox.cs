/*
 * One inventory slot in the UI. It holds a machine type and a count and shows them as an icon and
 * a number. A pointer press during board setup spends one unit to spawn that machine's prefab onto
 * the board, and PutIn gives a unit back. Init must supply a board before presses do anything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MachineInBox : BaseBehaviour, IPointerDownHandler
{
    public Image icon;
    public MachineType machineType;
    public Text textNumMachine;
    public int numMachine;
    public GameObject viewNumMachine;

    protected MachineBoard board;

    public override void Start()
    {
        base.Start();
    }

    public GameData.MachineInBoxData GetMachineInBoxData()
    {
        return new()
        {
            machineType = machineType,
            numMachine = numMachine,
        };
    }

    public void ParseData(GameData.MachineInBoxData data)
    {
        if (data != null)
        {
            machineType = data.machineType;
            // An empty (NON) slot holds 0 whatever count was saved.
            numMachine = machineType == MachineType.NON ? 0 : data.numMachine;
        }
        else
            machineType = MachineType.NON;

        // Adding 0 only refreshes the count text and the icon alpha.
        UpdateNumMachine(0);

        viewNumMachine.SetActive(machineType != MachineType.NON);
        icon.gameObject.SetActive(machineType != MachineType.NON);

        if (machineType != MachineType.NON)
        {
            // The sprite is picked by the enum's integer value, so type 7 would load
            // Images/machine-icon-7.
            icon.sprite = Resources.Load<Sprite>(string.Format("Images/machine-icon-{0}", (int)machineType));
        }

        icon.SetNativeSize();
    }

    public void Init(MachineBoard board)
    {
        this.board = board;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses are ignored until Init has set a board, and whenever the board is not in the
        // SETTUP state.
        if (board == null || board.state != BoardState.SETTUP)
        {
            return;
        }

        PutOut();
    }

    /// <summary>
    /// Adds dNum and refreshes the label and icon. A result below 0 is clamped to 0 and returns
    /// false without touching the display, which PutOut treats as out of stock; for example, a
    /// count of 0 with -1 gives false.
    /// </summary>
    public bool UpdateNumMachine(int dNum)
    {
        numMachine += dNum;

        if (numMachine < 0)
        {
            numMachine = 0;
            return false;
        }

        textNumMachine.text = string.Empty + numMachine;
        Color color = icon.GetComponent<Image>().color;
        // An emptied slot stays visible but is dimmed to 40% opacity.
        if (numMachine == 0)
        {
            color.a = 0.4f;
        }
        else
        {
            color.a = 1f;
        }
        icon.GetComponent<Image>().color = color;

        return true;
    }

    public virtual BaseMachine PutOut()
    {
        // The unit is taken before anything else. Because ParseData gives NON slots a count of 0,
        // those slots normally stop here.
        if (!UpdateNumMachine(-1))
        {
            return null;
        }

        if (machineType == MachineType.NON)
        {
            return null;
        }

        if (board == null && board.state == BoardState.SETTUP)
        {
            return null;
        }

        // The prefab path is the enum name with underscores removed, so a type named AB_CD loads
        // Prefabs/Machines/ABCD.
        GameObject go = Instantiate(Resources.Load(string.Format("Prefabs/Machines/{0}", System.Enum.GetName(typeof(MachineType), machineType).Replace("_", string.Empty)))) as GameObject;
        go.transform.parent = board.transform;

        BaseMachine machine = go.GetComponent<BaseMachine>();
        // A fresh id is made before the machine joins the board; AquariumController, for one,
        // tells machines apart by this id.
        machine.GenId();
        machine.JoinToBoard(board, true);

        return machine;
    }

    /// <summary>
    /// Refunds one unit and destroys the given machine's object. With no machine it only raises the
    /// count.
    /// </summary>
    public virtual void PutIn(BaseMachine baseMachine = null)
    {
        if (!UpdateNumMachine(+1))
        {
            return;
        }

        if (baseMachine != null)
        {
            Destroy(baseMachine.gameObject);
        }
    }
}
