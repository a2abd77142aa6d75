/*
 * Runs one puzzle level on a Unity board: it builds machines, shafts, hints and stars from a
 * GameData snapshot, lets the player drag machines and link shafts while the state is SETTUP, and
 * switches to RUN when Play passes an overlap check. Two snapshots drive resets. dataStartGame
 * holds the level's starting layout and is reloaded by Restart, while dataBeforePlay is captured
 * on Play and reloaded by Stop. Touch input read in Update moves one shared selection
 * (selectingMachine, selectingShaft and the floating machineButton). COMPLETE_TARGET events mark
 * targets done, and once every target is done a delayed win dialog offers next level, restart or
 * resume. Start must set levelData and save the start snapshot before RestartBoard loads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MachineBoard : BaseBoard
{
    /// <summary>
    /// Rebuilt by RestartBoard from the start snapshot by casting each stored int to TargetType.
    /// </summary>
    public TargetType[] targetTypes;
    public Canvas canvas;
    public GameObject boardView;
    /// <summary>
    /// Machines are kept both in a list (newest first, because AddMachine inserts at index 0) and
    /// in a dictionary keyed by id; every add, remove and clear updates both.
    /// </summary>
    private List <BaseMachine> listMachine = new List<BaseMachine>();
    private Dictionary<int, BaseMachine> dicMachine = new Dictionary<int, BaseMachine>();
	/// <summary>
	/// Shafts attached to machines, stored the same way; dicShaft is what LoadGameData uses to
	/// resolve saved connection ids.
	/// </summary>
	private List <ShaftController> listShaft = new List<ShaftController>();
    private Dictionary<int, ShaftController> dicShaft = new Dictionary<int, ShaftController>();
    /// <summary>
    /// Receives machines taken off the board (RemoveMachine) and supplies the box part of saved
    /// data.
    /// </summary>
    public MachineBox machineBox;
    public Button btnSaveNewLevel;
	public Button btnTestLevel;
	public Button btnPlay;
	public Button btnStop;
	public Button btnShop;
    public Button btnHint;
	public Button btnRestart;
	public Button btnPause;

	public Text textLevel;
	public Text textMission;
	public Text textHint;
    public Text textPressStop;
	public GameObject freeHint;
    public ThreeStar threeStar;

    public Star[] stars;
    private LevelData levelData;

    /// <summary>
    /// Both defaults are overwritten in Start from measured button positions.
    /// </summary>
    public float titleSizeXInWorld = 1f;
    public float ratioUIToWorld = 0.01f;

    /// <summary>
    /// The machine attached to machineButton and moved by drags; null means nothing is selected.
    /// </summary>
    private BaseMachine selectingMachine = null;
    /// <summary>
    /// Set by selecting a machine and cleared on TouchUp; TouchDrag only moves the machine while it
    /// is true.
    /// </summary>
    private bool moveMachine = false;
    private MachineButton machineButton;
    /// <summary>
    /// World y below which a dropped machine is sent back to the box; computed in Start.
    /// </summary>
    private float posYToRemoveMachine = 0f;
    /// <summary>
    /// RestartPlay adds one per Stop; RestartBoard resets it to 0 after its own RestartPlay call,
    /// so a fresh restart starts at 0.
    /// </summary>
    private int numRetry = 0;
    /// <summary>
    /// Millisecond timestamp from RestartBoard, used to report play time to analytics.
    /// </summary>
    private long timeStart = 0;

    /// <summary>
    /// Gap between the touch point and the machine's position at grab time, subtracted while
    /// dragging so the machine does not jump under the finger.
    /// </summary>
    private Vector3 offsetMovementMachine = Vector3.zero;
    private ShaftController selectingShaft = null;

    /// <summary>
    /// Ids of machines loaded from the start snapshot; loading a later snapshot uses it to flag
    /// those machines as start machines again.
    /// </summary>
    private List<int> startMachineIdList = new List<int>(); 
    
    private GameData dataStartGame = null;
    private GameData dataBeforePlay = null;
    
    /// <summary>
    /// Hints outside a chain go into listHint (sorted by hintIndex) and dicHint; hints in a chain
    /// go only into dicHintInChain, which each listed hint receives.
    /// </summary>
    private List <HintInBoard> listHint = new List<HintInBoard>();
    private Dictionary<int, HintInBoard> dicHint = new Dictionary<int, HintInBoard>();
    private Dictionary<int, HintInBoard> dicHintInChain = new Dictionary<int, HintInBoard>();

    private bool isShowingHint = false;
    /// <summary>
    /// Marks that the next TouchUp should stop every running hint.
    /// </summary>
    private bool needHideShowHint = false;

    private List<GameTarget> gameTargets = new List<GameTarget>();
    private Dictionary <int, BaseTarget> dicTarget = new Dictionary<int, BaseTarget>();
    /// <summary>
    /// Stars picked up in the current run; the star callbacks in ResetStar increment it and
    /// ResetStar zeroes it.
    /// </summary>
    private int numStarCollected = 0;
    private List<StarInBoard> listStarInBoard = new List<StarInBoard>();


    public override void Start() {
		base.Start();
        GameManager.board = this;

	    machineBox.InitBoard(this);

        levelData = GameManager.selectingLevel;

	    // Must run before RestartBoard, which reloads the board from dataStartGame.
	    SaveDataStartGame();
		btnSaveNewLevel.onClick.AddListener(() => OnSaveNewLevelClick());
        btnTestLevel.onClick.AddListener(() => OnTestLevelClick());
		btnPlay.onClick.AddListener(() => OnPlayClick());
        btnStop.onClick.AddListener(() => OnStopClick());
        btnShop.onClick.AddListener(() => OnShopClick());
        btnHint.onClick.AddListener(() => {OnHintClick();});
        btnRestart.onClick.AddListener(() => OnRestartClick());
        btnPause.onClick.AddListener(() => OnPauseClick());

        btnSaveNewLevel.gameObject.SetActive(GameManager.editorMode.enable);
        btnTestLevel.gameObject.SetActive(GameManager.editorMode.enable);

        // One shared MachineButton is created hidden and later attached to whichever machine is
        // selected.
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Machines/MachineButton"));
        obj.transform.parent = transform;
        machineButton = obj.GetComponent<MachineButton>();
        machineButton.gameObject.SetActive(false);

        // true marks a new level, so RestartBoard shows the mission dialog and stores the
        // last-played mode, pack and level.
        RestartBoard(true);

        // World units per local UI unit, measured from two buttons; e.g. world x differing by 2
        // over local x differing by 200 gives 0.01.
        ratioUIToWorld = (btnHint.transform.position.x - btnRestart.transform.position.x) / (btnHint.transform.localPosition.x - btnRestart.transform.localPosition.x);
        titleSizeXInWorld = ratioUIToWorld * Constant.TITLE_SIZE;

        posYToRemoveMachine = ratioUIToWorld * machineBox.GetComponent<RectTransform>().sizeDelta.y / 1.5f + machineBox.transform.position.y;
	}

    /// <summary>
    /// Leaving the scene before the level is complete reports a failure with elapsed milliseconds
    /// and the retry count.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();
        if (levelData != null && !levelData.IsComplete()) {
            FirebaseManager.LogLevelFail(levelData.levelInfo.level, AppUtils.CurrentTimeMiliseconds() - timeStart, numRetry);
        }
        if (levelData.IsComplete()) {
            Debug.Log("test1");
        } else {
            Debug.Log("test2");
        }
    }

    private void OnSaveNewLevelClick() {
        GameManager.editorMode.SaveNewLevel(this);
    }

	/// <summary>
	/// Swaps the start snapshot for the editor's current data and rebuilds the board from it,
	/// leaving levelData.gameData as it was.
	/// </summary>
	private void OnTestLevelClick() {
        dataStartGame = GameManager.editorMode.GetGameData(this);
        RestartBoard();
	}

	/// <summary>
	/// The buttons switch only when InPlay accepts, that is, the state is SETTUP and no machines
	/// overlap.
	/// </summary>
	private void OnPlayClick() {
        if (InPlay()) {
            btnPlay.gameObject.SetActive(false);
            btnStop.gameObject.SetActive(true);
            textPressStop.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// StopAllCoroutines also cancels the placement polling loop and any pending win-dialog delay,
    /// so polling is started again right after.
    /// </summary>
    private void OnStopClick() {
        if (InStop()) {
            StopAllCoroutines();
            StartCoroutine(WhileCheckPlaceMachineAble());
            btnPlay.gameObject.SetActive(true);
            btnStop.gameObject.SetActive(false);
            textPressStop.gameObject.SetActive(false);
            RestartPlay();
        }
    }

    private void OnShopClick() {
        new DialogShop().Show();
    }

	/// <summary>
	/// With no hints left and the default arguments, a rewarded video grants one hint on success;
	/// otherwise a hint is spent and the hint dialog opens.
	/// </summary>
	private void OnHintClick(int hintIndex = 0, bool firstHint = false) {
		if (state != BoardState.SETTUP) {
			return;
		}

		if (AppUtils.GetNumHint() == 0 && !firstHint && hintIndex == 0) {
			GoogleAdmob.ins.showVideoReward(() => {
				AppUtils.UpdateNumHint(1);
				new DialogNotify(Locallize.GetText(TextConst.GET_1_HINT_FREE)).Show();
			}, () => {
				new DialogNotify(Locallize.GetText(TextConst.GET_REWARD_FAIL)).Show();
			});
		} else {
			AppUtils.UpdateNumHint(-1);
			new DialogHint(levelData.levelInfo).Show();
		}
	}

	private void OnRestartClick() {
        RestartBoard ();
	}

	private void OnPauseClick() {
		new DialogClassicGamePause(
            (int? action) => {
            }).Show();
	}

	/// <summary>
	/// freeHint is shown only when the hint count is zero.
	/// </summary>
	[Event("UPDATE_HINT", true)]
	public void EventUpdateHint(UpdateHintData data)
	{
		textHint.text = string.Empty + AppUtils.GetNumHint();
		freeHint.SetActive(AppUtils.GetNumHint() == 0);
	}

    /// <summary>
    /// Stops all coroutines, restarts polling, reloads the start snapshot and returns to SETTUP
    /// before counting a retry and resetting the counter and timer.
    /// </summary>
    public void RestartBoard(bool newLevel = false) {
        StopAllCoroutines();
        StartCoroutine(WhileCheckPlaceMachineAble());

        LoadDataStartGame();
        state = BoardState.SETTUP;
        RestartPlay();
        numRetry = 0;
        timeStart = AppUtils.CurrentTimeMiliseconds();

        btnPlay.gameObject.SetActive(true);
        btnStop.gameObject.SetActive(false);
        textPressStop.gameObject.SetActive(false);

		textLevel.text = string.Format(Locallize.GetText(TextConst.LEVEL_FM), levelData.levelInfo.level);
		textMission.text = Locallize.GetTextLevel(levelData.levelInfo);
        textHint.text = string.Empty + AppUtils.GetNumHint();
        freeHint.SetActive(AppUtils.GetNumHint() == 0);

        // Converts the snapshot's integer target list into the public TargetType array.
        targetTypes = new TargetType[dataStartGame.targetData.targetTypes.Count];
        for (int i = 0; i < dataStartGame.targetData.targetTypes.Count; i++) {
            targetTypes[i] = (TargetType)dataStartGame.targetData.targetTypes[i];
        }

        if (newLevel) {
            // Level start is logged only after the mission dialog reports an action.
            new DialogClassicGameMission(levelData.levelInfo, (int? action) => {
                FirebaseManager.LogLevelStart(levelData.levelInfo.level);
            }).Show();

            PlayerPrefs.SetInt("pref_last_mode", levelData.levelInfo.mode);
            PlayerPrefs.SetInt("pref_last_pack", levelData.levelInfo.pack);
            PlayerPrefs.SetInt("pref_last_level", levelData.levelInfo.level);
        }
    }

    /// <summary>
    /// Shows the star count levelData already holds and pushes a ResetTargetData, the type
    /// EventResetTargetData takes to rebuild the targets.
    /// </summary>
    private void RestartPlay() {
        numRetry++;
        threeStar.SetStar(levelData.GetNumStarCollected());

        ResetTargetData data = new ResetTargetData();
        PushEvent(data);
    }

    /// <summary>
    /// Null means there is no next level and nothing changes; otherwise GameManager's selection,
    /// levelData and the start snapshot move to the new level before a full restart.
    /// </summary>
    private void NextLevel(LevelData nextLevel) {
        if (nextLevel == null) {
            return;
        }

        GameManager.selectingLevel = nextLevel;
        GameManager.selectingPack = GameManager.GetModeData(nextLevel.levelInfo.mode).GetPackData(nextLevel.levelInfo.pack);
        levelData = nextLevel;
        
        SaveDataStartGame();
        RestartBoard(true);
    }

    public void GameWin() {
        StartCoroutine(DelayToShowGameWinDialog());
    }

    /// <summary>
    /// After a one-second delay the board enters COMPLETE, records stars, unlocks the next level,
    /// silences machines and music, then shows the result dialog.
    /// </summary>
    private IEnumerator DelayToShowGameWinDialog() {
        yield return new WaitForSeconds(1f);
        state = BoardState.COMPLETE;
        levelData.CompleteLevel(numStarCollected);
        LevelData nextLevel = GameManager.UnlockNextLevel(levelData);

        foreach (BaseMachine machine in listMachine) {
            machine.stopAudio();
        }

        if (BgMusic.ins != null){
            BgMusic.ins.stopBgMusic();
        }

        new DialogClassicGameComplete(
            numStarCollected, 
            nextLevel, (int? action) => {
                if (action == DialogClassicGameComplete.ACTION_NEXT_LEVEL) {
                    NextLevel(nextLevel);
                } else if (action == DialogClassicGameComplete.ACTION_RESTART) {
                    RestartBoard();                   
                } else if (action == DialogClassicGameComplete.ACTION_RESUME) {
                    // Resume goes through OnStopClick; InStop accepts COMPLETE, so the layout from
                    // before Play comes back.
                    OnStopClick();
                }
            }).Show();

        if (BgMusic.ins != null){
            BgMusic.ins.playAudioWin();
        }

        FirebaseManager.LogLevelComplete(levelData.levelInfo.level, AppUtils.CurrentTimeMiliseconds() - timeStart, numRetry);
    }

    /// <summary>
    /// Refuses unless in SETTUP with no overlap; CheckAndShowMachinePlaceError also selects the
    /// first offending machine. The snapshot is taken before machines start, so Stop can restore
    /// their positions.
    /// </summary>
    public bool InPlay() {
        if (state != BoardState.SETTUP) {
            return false;
        }
        if (!CheckAndShowMachinePlaceError()) {
            return false;
        }
        state = BoardState.RUN;
        SaveDataBeforePlay();
        SetSelectingMachine(null);
        machineButton.gameObject.SetActive(false);
        foreach (BaseMachine machine in listMachine) {
            machine.InPlay();
        }
       
        return true;
    }

    /// <summary>
    /// Valid from RUN or COMPLETE; restores the layout saved when Play was pressed.
    /// </summary>
    public bool InStop() {
        if (state != BoardState.RUN && state != BoardState.COMPLETE) {
            return false;
        }
        LoadDataBeforePlay();
        state = BoardState.SETTUP;
        return true;
    }

    /// <summary>
    /// Only one branch runs per frame, so the press and release frames never also drag.
    /// </summary>
    void Update() {
        
        if (Input.GetMouseButtonDown(0)) {
            TouchDown();
        } else if (Input.GetMouseButtonUp(0)) {
            TouchUp();
        } else if (Input.GetMouseButton(0)) {

            TouchDrag();
        }
    }

    /// <summary>
    /// Null is ignored. Inserting at the front gives new machines first claim on touches in
    /// TouchDown. A duplicate id makes Dictionary.Add throw.
    /// </summary>
    public override void AddMachine(BaseMachine machine, bool joinFromBox = true) {
        if (machine == null) {
            return;
        }
        listMachine.Insert(0, machine);
        dicMachine.Add (machine.id, machine);
        // Machines coming from the box are selected and animated under the finger; loaded machines
        // pass false and stay unselected.
        if (joinFromBox) {
            SetSelectingMachine(machine);
            StartCoroutine(EffectAddMachineFromBox(selectingMachine));
        }

        ShaftController shaft = machine.GetAttachedShaft();
        if (shaft != null) {
            listShaft.Insert(0, shaft);
            dicShaft.Add(shaft.id, shaft);
        }
    }

    /// <summary>
    /// IN_ADD_MACHINE keeps touch handlers and polling idle while the machine glides in three steps
    /// from the touch point to an offset target snapped by CalcTitlePos.
    /// </summary>
    IEnumerator EffectAddMachineFromBox(BaseMachine machine) {
        if (machine == null) {
            yield break;
        }

        state = BoardState.IN_ADD_MACHINE;
        offsetMovementMachine = Vector3.zero;
        Vector3 location = Camera.main.ScreenToWorldPoint((Vector3)GetTouchPos());
        MovementMachine(location);
        // E.g. touch (0,0) with an unchanged target (0.6,1.8) gives steps of (0.2,0.6) and
        // positions (0.2,0.6), (0.4,1.2), (0.6,1.8).
        Vector3 targetPos = location + new Vector3(0.6f, 1.8f);
        targetPos = machine.CalcTitlePos(targetPos);
        int numStep = 3;
        float dX = (targetPos.x - location.x) / numStep;
        float dY = (targetPos.y - location.y) / numStep;
        for (int i = 0; i < numStep; i++) {
            yield return new WaitForSeconds(0.002f);
            // The final offset equals location minus target, so later drags keep the machine at
            // that same distance from the finger.
            offsetMovementMachine = new Vector3(-(i+1)*dX, -(i+1)*dY);
            MovementMachine(location - offsetMovementMachine);
        }

        state = BoardState.SETTUP;
    }

    /// <summary>
    /// Drops the selection and shaft selection when they belong to this machine, unhooks its shaft
    /// on both sides, removes it from both collections and returns it to the box.
    /// </summary>
    public override void RemoveMachine(BaseMachine machine) {
        if (selectingMachine != null && selectingMachine == machine) {
            SetSelectingMachine(null);
        }

        ShaftController shaft = machine.GetAttachedShaft();
        if (shaft != null && dicShaft.ContainsKey(shaft.id)) {
            if (selectingShaft != null && selectingShaft == shaft) {
                UnSelectShaft();
            }
            shaft.RemoveBothConnect();
            dicShaft.Remove(shaft.id);
            listShaft.Remove(shaft);
        }

        listMachine.Remove(machine);
        dicMachine.Remove (machine.id);
        machineBox.PutIn(machine);
    }

	/// <summary>
	/// null hides machineButton and disables dragging. The previous machine's isSelected is not
	/// cleared here; TouchUp clears it.
	/// </summary>
	public void SetSelectingMachine(BaseMachine machine, bool needSelectShaft = true) {
        selectingMachine = machine;
        if (selectingMachine != null) {
            selectingMachine.isSelected = true;
        }

		moveMachine = machine != null;
        machineButton.gameObject.SetActive(machine != null);
        if (machine != null) {
            machineButton.AttachMachine(machine);
            // SelectShaft calls back with needSelectShaft false, so the two methods do not recurse
            // into each other.
            if (needSelectShaft) {
                ShaftController shaft = machine.GetAttachedShaft();
                if (shaft != null) {
                    SelectShaft(shaft, false);
                }
            }
        }
	}

    /// <summary>
    /// Runs the overlap rule over every board machine and reports the first conflict by selecting
    /// that machine and colouring its button, returning false.
    /// </summary>
    private bool CheckAndShowMachinePlaceError() {
        foreach (BaseMachine machine in listMachine) {
            bool error = false;
            foreach (Collider2D collider in machine.GetComponents<Collider2D>()) {
                if (collider.isTrigger) {
                    continue;
                }
                // Each solid collider gets a fresh 50-slot buffer, so overlaps beyond 50 are not
                // seen; unused slots stay null and are skipped.
                ContactFilter2D filter = new ContactFilter2D();
                Collider2D[] results = new Collider2D[50];
                int hitCount = collider.OverlapCollider(filter, results);
                if (hitCount > 0) {
                    foreach (Collider2D col in results) {
                        if (col != null && col != collider && !col.isTrigger) {
                            BaseMachine machineCheck = col.gameObject.GetComponent<BaseMachine>();
                            if (machineCheck != null && !machineCheck.inHint && !machine.inHint) {
                                // Two machines conflict unless either is in a hint, both may
                                // overlap others, both are start machines, or they share an id.
                                if (machineCheck.overloadOtherAble == false || machine.overloadOtherAble == false) {
                                    if (machineCheck.startMachine == false || machine.startMachine == false) {
                                        if (machineCheck.id != machine.id) {
                                            error = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                if (error) {
                    SetSelectingMachine(machine);
                    CheckPlaceMachineAble();
                    return false;
                }
            }            
        }        
        return true;
    }

    /// <summary>
    /// Applies the same overlap rule to the selected machine and colours its button; Unity's bool
    /// conversion also treats a destroyed machine as none.
    /// </summary>
    public override void CheckPlaceMachineAble() {
        if (!selectingMachine) {
            return;
        }

        // Declared outside the collider loop, so once one collider overlaps, the colour stays red
        // for the remaining colliders.
        bool error = false;
        foreach(Collider2D collider in selectingMachine.GetComponents<Collider2D>()) {
            if (collider.isTrigger) {
                continue;
            }
            ContactFilter2D filter = new ContactFilter2D();
            Collider2D[] results = new Collider2D[50];
            int hitCount = collider.OverlapCollider(filter, results);
            if (hitCount > 0) {
                foreach (Collider2D col in results) {
                    if (col != null && col != collider && !col.isTrigger) {
                        BaseMachine machine = col.gameObject.GetComponent<BaseMachine>();
                        if (machine != null && !machine.inHint && !selectingMachine.inHint) {
                            if (machine.overloadOtherAble == false || selectingMachine.overloadOtherAble == false) {
                                if (machine.startMachine == false || selectingMachine.startMachine == false) {
                                    if (machine.id != selectingMachine.id) {
                                        Debug.Log("test: " + machine.machineType + ", " + selectingMachine.machineType);
                                        error = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Red also warns that dropping now, below the removal line, would send the machine
            // back to the box.
            if (machineButton.transform.position.y <= posYToRemoveMachine) {
                machineButton.SetColor(Color.red);
            } else if (error) {
                machineButton.SetColor(Color.red);
            } else {
                machineButton.SetColor(Color.black);
            }
        }
    }

    /// <summary>
    /// Rechecks placement every 0.05 seconds while in SETTUP and keeps running until
    /// StopAllCoroutines.
    /// </summary>
    public IEnumerator WhileCheckPlaceMachineAble() {
        while (true) {
            yield return new WaitForSeconds(0.05f);
            if (state == BoardState.SETTUP) {
                CheckPlaceMachineAble();
            }            
        }
    }

	/// <summary>
	/// Resolves a tap by priority: shafts, then machineButton's own controls, then machines (newest
	/// first), then the button body, then the empty board, which clears all selection.
	/// </summary>
	public void TouchDown() {
		Vector3 touchPos = GetTouchPos();
		Vector3 location = Camera.main.ScreenToWorldPoint(touchPos);
		if (state == BoardState.SETTUP) {

            if (isShowingHint) {
                needHideShowHint = true;
            }

            Collider2D[] cols = Physics2D.OverlapPointAll(location);
            foreach (Collider2D col in cols) {
                foreach(ShaftController shaft in listShaft) {
                    if (shaft.GetComponent<Collider2D>() == col) {
                        SelectShaft(shaft);
                        if (machineButton.attachedMachine != null) {
                            // Measured against the attached machine so a drag that starts on a
                            // shaft moves its machine without a jump.
                            offsetMovementMachine = location - machineButton.attachedMachine.transform.localPosition;
                        }
						return;
                    }
                }
            }

            foreach (Collider2D col in cols) {
                if (machineButton.CheckClickButton(col)) {
                    return;
                }
            }

            foreach (Collider2D col in cols) {
                foreach (BaseMachine machine in listMachine) {
                    if (machine.AttachButtonAble() && machine.HasCollider(col)) {
                        SetSelectingMachine(machine);
                        offsetMovementMachine = location - machine.transform.localPosition;
						return;
                    }
                }
            }

            foreach (Collider2D col in cols) {
                if (machineButton.attachedMachine != null && machineButton.GetComponent<Collider2D>() == col) {
                    SetSelectingMachine(machineButton.attachedMachine);
                    offsetMovementMachine = location - machineButton.attachedMachine.transform.localPosition;
                    return;
                }
            }

            // Only a tap that reaches this step clears the flag, so tapping empty space while a
            // hint shows does not stop it.
            needHideShowHint = false;
            foreach (Collider2D col in cols) {
                if (boardView.GetComponent<Collider2D>() == col) {
                    if (selectingMachine != null) {
                        SetSelectingMachine(null);
                    }
                    UnSelectShaft();
                    return;
                }
            }
        }
	}

	/// <summary>
	/// Moves only when a machine is selected, movable, and was grabbed in SETTUP.
	/// </summary>
	public void TouchDrag() {
		Vector3 touchPos = GetTouchPos();
		Vector3 location = Camera.main.ScreenToWorldPoint(touchPos);
		if (state == BoardState.SETTUP) {
			if (selectingMachine != null && selectingMachine.moveAble)
			{
				if (moveMachine) {
					MovementMachine(location - offsetMovementMachine);
				}
			}
		}
	}

	public void TouchUp() {
        if (state == BoardState.SETTUP) {
            moveMachine = false;
            if (selectingMachine != null) {
                selectingMachine.isSelected = false;
                // When the machine's shaft is released from a connection by the drop, that shaft
                // is selected again so it can be relinked.
                if (selectingMachine.CheckOverAndRemoveConnectShaft()) {
                    ShaftController shaft = selectingMachine.GetAttachedShaft();
                    if (shaft != null) {
                        SelectShaft(shaft, true);
                    }
                }
                // Dropping below the removal line returns the machine through its own RemoveClick.
                if (selectingMachine.transform.localPosition.y < posYToRemoveMachine) {
                    selectingMachine.RemoveClick();
                }
            }
        } else if (isShowingHint) {
            needHideShowHint = true;
        }

        // Runs after both branches, so any TouchUp with the flag set stops every hint.
        if (needHideShowHint) {
            StopAllHint();
        }
	}

    /// <summary>
    /// Moves the button and machine together; callers ensure a machine is selected.
    /// </summary>
    private void MovementMachine(Vector2 pos) {
        machineButton.transform.localPosition = pos;
        selectingMachine.transform.localPosition = pos;
    }

    /// <summary>
    /// Two-tap linking: the first tap selects a free shaft and its machine; a second tap on another
    /// shaft connects both if ConnectAble, otherwise it switches the selection unless that shaft
    /// has a start connection.
    /// </summary>
    private void SelectShaft(ShaftController shaft, bool needSelectMachine = true) {
        if (selectingShaft == null) {
            // Connected shafts cannot start a new link.
            if (shaft.Connected()) {
                return;
            }
            shaft.Select();
            selectingShaft = shaft;
            if (needSelectMachine && selectingShaft.GetAttachedMachine() != null) {
                if (selectingMachine == null || (selectingMachine.id != selectingShaft.GetAttachedMachine().id)) {
                    SetSelectingMachine(selectingShaft.GetAttachedMachine(), false);
                }
            }
        } else {
            if (selectingShaft == shaft) {
                // Tapping the selected shaft again changes nothing.
                return;
            }
            if (selectingShaft.ConnectAble(shaft)) {
                shaft.Select(false);
                selectingShaft.Connect(shaft);
                selectingShaft.UnSelect();
                shaft.UnSelect(false);
                selectingShaft = null;
                // After connecting, both shafts and the machine are deselected so the next tap
                // starts fresh.
                SetSelectingMachine(null);
            } else {
                if (!shaft.startConnect) {
                    UnSelectShaft();
                    // With selectingShaft now null, the recursive call takes the first-tap path.
                    SelectShaft(shaft);
				}
            }
        }
    }

    private void UnSelectShaft() {
        if (selectingShaft != null) {
            selectingShaft.UnSelect();
            selectingShaft = null;
        }
    }

    public void SaveDataStartGame() {
        dataStartGame = levelData.gameData;
    }

    public void LoadDataStartGame() {
        LoadGameData(dataStartGame, true);
    }

    public void SaveDataBeforePlay() {
        dataBeforePlay = GetCurrentData();
    }

    /// <summary>
    /// Board and box come from the live objects, while targets, stars and hints come from the start
    /// snapshot, so Stop resets them to the level's originals.
    /// </summary>
    public GameData GetCurrentData() {
        return new GameData() {
            boardData = GetBoardData(),
            boxData = GetBoxData(),
            targetData = dataStartGame.targetData,
            starData = dataStartGame.starData,
            hintData = dataStartGame.hintData
        };
    }

    public void LoadDataBeforePlay() {
        LoadGameData(dataBeforePlay, false);
    }

    /// <summary>
    /// Saves each machine's data in list order, then checks every ordered pair of shafts; with
    /// fewer than two shafts no connection is saved.
    /// </summary>
    public GameData.BoardData GetBoardData() {
        GameData.BoardData boardData = new GameData.BoardData();

        foreach (BaseMachine machine in listMachine) {
            boardData.machineDatas.Add(machine.GetMachineData());
        }

        if (listShaft.Count >= 2) {
            for (int i = 0; i < listShaft.Count; i++) {
                for (int j = 0; j < listShaft.Count; j++) {
                    ShaftController shaft1 = listShaft[i];
                    ShaftController shaft2 = listShaft[j];
                    if (shaft1.IsConnect(shaft2)) {
                        boardData.shaftConnectDatas.Add(shaft1.GetShaftConnectData());
                    }
                }
            }
        }

        return boardData;
    }

    public GameData.BoxData GetBoxData() {
        return machineBox.GetBoxData();
    }

    /// <summary>
    /// Empties the collections first, then destroys every BaseMachine under the board; Unity
    /// destroys them at the end of the frame.
    /// </summary>
    public void ClearBoard() {
        listShaft.Clear();
        dicShaft.Clear();
        listMachine.Clear();
        dicMachine.Clear();

        BaseMachine[] machines = AppUtils.GetAllObjectOfType<BaseMachine>(transform);
        foreach (BaseMachine machine in machines) {
            Destroy(machine.gameObject);
        }
    }

    /// <summary>
    /// A null snapshot leaves the board unchanged. The start-machine id list is rebuilt only when
    /// loading the start snapshot.
    /// </summary>
    public void LoadGameData(GameData gameData, bool dataStartGame = false) {
        if (gameData == null) {
            return;
        }

        ClearBoard();
        if (dataStartGame) {
            startMachineIdList.Clear();
        }
        // Resets the static machine id registry and counter before machines are rebuilt from this
        // snapshot.
        BaseMachine.dicId.Clear();
        BaseMachine.genId = 0;
        foreach (GameData.MachineData data in gameData.boardData.machineDatas) {
            // The prefab path is the MachineType enum name with underscores removed, e.g. a name
            // A_B loads Prefabs/Machines/AB.
            GameObject obj = (GameObject)Instantiate(Resources.Load(string.Format("Prefabs/Machines/{0}", Enum.GetName(typeof(MachineType), data.machineType).Replace("_", string.Empty))));
            obj.transform.parent = transform;
            BaseMachine machine = obj.GetComponent<BaseMachine>();
            machine.ParseData(data, false);
            if (dataStartGame) {
                startMachineIdList.Add(machine.id);
                machine.SetStartMachine(true);
            } else {
                machine.SetStartMachine(startMachineIdList.IndexOf(machine.id) != -1);
            }
            machine.JoinToBoard(this, false);
        }
        SetSelectingMachine(null);

        // The dicShaft indexer throws when an id is missing, so every saved shaft id must belong
        // to a machine that has just joined.
        foreach (GameData.ShaftConnectData data in gameData.boardData.shaftConnectDatas) {
            ShaftController shaft1 = dicShaft[data.shaftId1];
            ShaftController shaft2 = dicShaft[data.shaftId2];
            if (shaft1 != null && shaft2 != null) {
                shaft1.Connect(shaft2);
            }
            // Marks connections from the start snapshot; SelectShaft will not switch to a shaft
            // marked this way.
            shaft1.startConnect = dataStartGame;
            shaft2.startConnect = dataStartGame;
        }

        machineBox.ParseData(gameData.boxData);

        // Targets, stars and hints are reset after machines and the box are in place.
        ResetTarget(gameData.targetData);
        ResetStar(gameData.starData);
        ResetHint(gameData.hintData);
    }

    /// <summary>
    /// Stops hint display, destroys existing hint objects, rebuilds them, sorts the standalone
    /// hints by index and hands each the chain lookup; a duplicate hintIndex makes Add throw.
    /// </summary>
    private void ResetHint(GameData.HintData data) {
        isShowingHint = false;
        needHideShowHint = false;
        listHint.Clear();
        dicHint.Clear();
        dicHintInChain.Clear();
        HintInBoard[] hints = AppUtils.GetAllObjectOfType<HintInBoard>(transform);
        foreach (HintInBoard hint in hints) {
            Destroy(hint.gameObject);
        }

        foreach (GameData.HintInBoardData hintData in data.hintInBoardDatas) {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Game/HintInBoard"));
            obj.transform.parent = transform;
            HintInBoard hint = obj.GetComponent<HintInBoard>();
            hint.ParseData(hintData);
            if (hint.inChain) {
                dicHintInChain.Add(hint.hintIndex, hint);
            } else {
                listHint.Add(hint);
                dicHint.Add(hint.hintIndex, hint);
            }
        }
        listHint = listHint.OrderBy(o => o.hintIndex).ToList();

        foreach (HintInBoard hint in listHint) {
            hint.InitChain(dicHintInChain);
        }
    }

    /// <summary>
    /// Pushes StopAllHintData and clears both hint flags.
    /// </summary>
    private void StopAllHint() {
        StopAllHintData data = new StopAllHintData();
        PushEvent(data);
        isShowingHint = false;
        needHideShowHint = false;
    }

    [Event("COMPLETE_TARGET", true)]
    public void EventCompleteTarget(CompleteTargetData data) {
        foreach (GameTarget target in gameTargets) {
            if (target.type == (TargetType)data.targetType && !target.completed) {
                target.completed = true;
                CheckTargetComplete();
                break;
            }
        }
    }

    [Event("LEVEL_RESTART", true)]
    public void EventResetTargetData(ResetTargetData data) {
        gameTargets.Clear();
        if (levelData.gameData.targetData.targetTypes != null) {
            foreach (int type in levelData.gameData.targetData.targetTypes) {
                GameTarget target = new GameTarget();
                target.type = (TargetType)type;
                target.completed = false;
                gameTargets.Add(target);
            }
        }
    }

    private void ResetTarget(GameData.TargetData data) {
    }

    /// <summary>
    /// An empty target list never wins; otherwise GameWin starts only when every target is
    /// complete.
    /// </summary>
    private bool CheckTargetComplete() {
        if (gameTargets == null || gameTargets.Count == 0) {
            return false;
        }
        bool complete = true;
        foreach (GameTarget target in gameTargets) {
            if (!target.completed) {
                complete = false;
            }
        }
        if (complete) {
            GameWin();
        }
        return complete;
    }

    /// <summary>
    /// Rebuilds star pickups from the snapshot and resets the run's count.
    /// </summary>
    private void ResetStar(GameData.StarData data) {
        numStarCollected = 0;
        StarInBoard[] stars = AppUtils.GetAllObjectOfType<StarInBoard>(transform);
        foreach (StarInBoard star in stars) {
            Destroy(star.gameObject);
        }
        listStarInBoard.Clear();
        foreach (GameData.StarInBoardData starData in data.starInBoardDatas) {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Game/StarInBoard"));
            obj.transform.parent = transform;
            StarInBoard starInBoard = obj.GetComponent<StarInBoard>();
            starInBoard.ParseData(starData);
            starInBoard.SetCollectedAction(() => {
                // Stars count only while the machines run.
                if (state != BoardState.RUN) {
                    return;
                }
                numStarCollected++;
                int maxNumStarCollect = levelData.GetNumStarCollected();
                // Stars up to the number already recorded vanish; later ones fly to their slot
                // first, e.g. with 1 recorded the first star vanishes and the second flies to
                // stars[1].
                if (numStarCollected <= maxNumStarCollect) {
                    listStarInBoard.Remove(starInBoard);
                    Destroy(starInBoard.gameObject);
                } else {
                    starInBoard.MoveToStar(canvas, threeStar.stars[numStarCollected - 1], () => {
                        listStarInBoard.Remove(starInBoard);
                        Destroy(starInBoard.gameObject);
                    });
                }
            });
            listStarInBoard.Add(starInBoard);
        }
    }
}
