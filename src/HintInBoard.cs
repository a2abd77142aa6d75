/*
 * Plays a tutorial hint as an animated hand icon. The hand taps a board position or a UI object
 * found by name, drags a machine from the machine box to a board position, or steps through a list
 * of child hints. Hints are saved to and loaded from GameData.HintInBoardData. InitChain must run
 * once all hints exist, so that chain parents can find their children by index. RunHint broadcasts
 * STOP_ALL_HINT and then starts a coroutine, and a finished hint calls its callback, which lets a
 * chain parent start its next child.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintInBoard : BaseBehaviour
{
    public enum HintType
    {
        CLICK_IN_BOARD, MOVE_MACHINE, CLICK_IN_BUTTON, CHAIN
    }

    public SpriteRenderer iconHand;
    public Sprite[] sprites;

    [HideInInspector]
    public bool showHint;
    public int hintIndex;
    public HintType hintType;
    public MachineType machineType;
    /// <summary>
    /// Number of animation cycles before the hint ends on its own; zero or less repeats until
    /// something stops it.
    /// </summary>
    public int numLoop;
    public string buttonName;
    public int[] chainIndexs;
    /// <summary>
    /// Set on chain children: they end through StopHintInChain, and the STOP_ALL_HINT they send
    /// spares their siblings and their parent.
    /// </summary>
    public bool inChain;

    /// <summary>
    /// Guards both stop methods so each run ends and invokes its callback once, and clearing it
    /// ends the animation loops.
    /// </summary>
    private bool running;
    private GameData.HintInBoardData data;
    private GameObject obMachine;
    private System.Action runFinishAction;
    [HideInInspector]
    public List<HintInBoard> listChild = new List<HintInBoard>();
    /// <summary>
    /// hintIndex of the chain parent, set by that parent's InitChain; it stays 0 for hints never
    /// added to a chain.
    /// </summary>
    private int parentIndex;
    /// <summary>
    /// Next child that RunHintChild will play; it wraps to 0 after the last one.
    /// </summary>
    private int currentChildIndex;
    public override void Start()
    {
        base.Start();

        // Kept hidden until RunHint activates it.
        gameObject.SetActive(false);
        if(GameManager.board != null)
        {
            transform.parent = GameManager.board.transform;
        }
    }
    /// <summary>
    /// Every index in chainIndexs must be a key in dic, or the Dictionary indexer throws
    /// KeyNotFoundException. With no chainIndexs, the existing listChild is left as it is.
    /// </summary>
    public void InitChain(Dictionary<int, HintInBoard> dic)
    {
        if (chainIndexs != null && chainIndexs.Length > 0)
        {
            listChild.Clear();

            foreach (int childIndex in chainIndexs)
            {
                dic[childIndex].parentIndex = hintIndex;
                listChild.Add(dic[childIndex]);
            }
        }
    }
    public GameData.HintInBoardData GetHintInBoardData()
    {
        // chainIndexs is passed by reference, so the returned data shares the array with this
        // component.
        return new GameData.HintInBoardData()
        {
            hintIndex = hintIndex,
            hintType = (int)hintType,
            machineType = (int)machineType,
            pos   = new GameData.Vec(transform.position),
            chainIndexs = chainIndexs,
            inChain = inChain,
            numLoop = numLoop,
            buttonName = buttonName
        };
    }

    public void ParseData(GameData.HintInBoardData data)
    {
        // Kept because HintClick and EffectHintMoveMachine read data.pos as their target, so those
        // hint types need ParseData with a non-null pos first.
        this.data      = data;
        hintIndex      = data.hintIndex;
        hintType       = (HintType)data.hintType;
        machineType    = (MachineType)data.machineType;
        if (data.pos != null)
        {
            transform.position = data.pos.Vector2();
        }
        chainIndexs = data.chainIndexs;
        inChain  = data.inChain;
        numLoop = data.numLoop;
        buttonName = data.buttonName;
    }

    public void RunHint(System.Action runFinishAction = null)
    {
        this.runFinishAction = runFinishAction;

        // Broadcast before running is set. Each receiver decides in EventStopAllHint whether to
        // stop, so chain siblings and the chain parent keep running while other hints stop.
        StopAllHintData stopAllHintData = new StopAllHintData();
        stopAllHintData.parentHintIndex = parentIndex;
        stopAllHintData.inChain = inChain;
        stopAllHintData.nextChildHintIndex = hintIndex;
        PushEvent(stopAllHintData);

        running = true;
        gameObject.SetActive(true);
        if(hintType == HintType.CLICK_IN_BOARD)
        {
            HintClick();
        }else if(hintType == HintType.MOVE_MACHINE)
        {
            HintMoveMachine();
        }else if(hintType == HintType.CLICK_IN_BUTTON)
        {
            HintClickInButton();
        }else if(hintType == HintType.CHAIN)
        {
            HintChain();
        }

        showHint = true;
    }
    private void HintChain()
    {
        StartCoroutine(EffectHintChain());
    }
    private IEnumerator EffectHintChain()
    {
        currentChildIndex = 0;
        RunHintChild();
        yield break;
    }




    private void RunHintChild()
    {
        if (!running)
        {
            return;
        }
        // Children play in order: with three children the sequence is 0, 1, 2, 0, 1 and so on
        // until the parent stops. An empty listChild throws here.
        HintInBoard child = listChild[currentChildIndex];
        currentChildIndex++;
        if(currentChildIndex > listChild.Count - 1)
        {
            currentChildIndex = 0;
        }
        iconHand.enabled = false;
        child.iconHand.enabled = true;
        // The child's completion callback starts the next child, so the chain keeps cycling for as
        // long as this parent is running.
        child.RunHint(() => {
           
            RunHintChild();
        });
    }
    /// <summary>
    /// Unlike StopHint, this leaves the GameObject active and any spawned machine in place and only
    /// hides the hand. It then calls the callback that lets the chain parent move on.
    /// </summary>
    private void StopHintInChain()
    {
        if (!running)
        {
            return;
        }
        StopAllCoroutines();
        running = false;
        iconHand.enabled = false;

        if (runFinishAction != null)
        {
            runFinishAction();
        }
    }


    private void HintClick()
    {
        // Taps at the stored data position, not at the transform's current position.
        StartCoroutine(EffectHintClick(data.pos.Vector2()));
    }

    private IEnumerator EffectHintClick(Vector2 pos)
    {
        transform.position = pos;
        int indexLoop = 0;
        // One cycle shows sprites[1] and then sprites[2], half a second apart, so sprites needs at
        // least three entries; with numLoop 3 the hint ends after about three seconds.
        while (running)
        {
            yield return new WaitForSeconds(0.5f);
            iconHand.sprite = sprites[1];
            yield return new WaitForSeconds(0.5f);
            iconHand.sprite = sprites[2];
            if(numLoop > 0)
            {
                indexLoop++;
                if(indexLoop == numLoop)
                {
                    break;
                }
            }
        }
        
        if(inChain)
        {
            StopHintInChain();
        }
        else
        {
            StopHint();
        }
    }

    private void HintClickInButton()
    {
        GameObject obButton = GameObject.Find(buttonName);
        GameObject obCanvas = GameObject.FindGameObjectWithTag("MainCanvas");
        // The canvas is only checked for presence. If either object is missing, the hint ends at
        // once, and its callback still runs because running is already true.
        if(obButton == null || obCanvas == null)
        {
            StopHint();
            return;
        }

        StartCoroutine(EffectHintClick(obButton.transform.position));
    }

    private void HintMoveMachine()
    {
        StartCoroutine(EffectHintMoveMachine());
    }

    private IEnumerator EffectHintMoveMachine()
    {
        if(obMachine == null)
        {
            // The prefab path is built from the enum member's name with underscores removed, so a
            // member named A_B loads Prefabs/Machines/AB. Parenting the machine at local zero
            // makes it travel with the hand.
            obMachine = (GameObject)Instantiate(Resources.Load(string.Format("Prefabs/Machines/{0}", System.Enum.GetName(typeof(MachineType), machineType).Replace("_", string.Empty))));
            BaseMachine machine = obMachine.GetComponent<BaseMachine>();
            machine.InHint();
            machine.transform.parent = gameObject.transform;
            machine.transform.localPosition = Vector2.zero;
        }

        Vector2 fromPos = Vector2.zero;
        // Expects an object tagged MachineBox to exist. If the box has no entry for this machine
        // type, the drag starts from the world origin.
        GameObject obMachineBox = GameObject.FindGameObjectWithTag("MachineBox");
        MachineBox machineBox = obMachineBox.GetComponent<MachineBox>();
        MachineInBox machineInBox = machineBox.GetMachineInBox((int)machineType);
        if(machineInBox != null)
        {
            fromPos = machineInBox.transform.position;
        }

        int indexLoop = 0;
        // Each cycle takes 3.5 seconds: sprites[0] at the box, sprites[1] from 0.5s, a tween to
        // the target from 1s to 2s, sprites[0] again at 2.5s, and the next cycle at 3.5s.
        while (running)
        {
            transform.position = fromPos;
            iconHand.sprite = sprites[0];
            yield return new WaitForSeconds(0.5f);
            iconHand.sprite = sprites[1];
            yield return new WaitForSeconds(0.5f);
            transform.DOMove(data.pos.Vector2(), 1f);
            yield return new WaitForSeconds(1.5f);
            iconHand.sprite = sprites[0];
            yield return new WaitForSeconds(1f);
            if (numLoop > 0)
            {
                indexLoop++;
                if (indexLoop == numLoop)
                {
                    break;
                }
            }
        }
        if (inChain)
        {
            StopHintInChain();
        }
        else
        {
            StopHint();
        }
    }


    private void StopHint()
    {
        if(!running)
        {
            return;
        }
        // Stopping coroutines here also ends the loop that called StopHint from inside itself.
        StopAllCoroutines();
        running = false;
        
        gameObject.SetActive(false);
        // obMachine is not cleared. Once the destroy takes effect, Unity's overloaded null
        // comparison treats it as null, so a later MOVE_MACHINE run creates a fresh machine.
        if(obMachine != null)
        {
            Destroy(obMachine);
        }

        if(runFinishAction != null)
        {
            runFinishAction();
        }
    }

    [EventAttribute("STOP_ALL_HINT", true)]
    public void EventStopAllHint(StopAllHintData data)
    {
        if(data.inChain)
        {
            // A chained stop spares hints that share the sender's parent, as well as that parent
            // itself; any other STOP_ALL_HINT stops this hint.
            if(parentIndex == data.parentHintIndex || data.parentHintIndex == hintIndex)
            return;
        }

        StopHint();
    }
}
