/*
 * An overlay of four sprite buttons (remove, rotate, scale and flip) placed over one selected
 * machine. AttachMachine shows only the buttons the machine allows and moves the overlay onto it,
 * and each button's callback then forwards to that machine. Rotation is handled here: on press it
 * stores the pointer's angle and the machine's z angle. Each drag then turns the overlay by the
 * pointer's turn and sets the machine to its stored angle plus that turn, snapped to 9-degree
 * steps.
 */
using UnityEngine;

public class MachineButton : BaseBehaviour
{
    public SpriteClick btnRemove;
    public SpriteClick btnRotate;
    public SpriteClick btnScale;
    public SpriteClick btnFlip;

    [HideInInspector]public BaseMachine attachedMachine;
    /// <summary>
    /// This is the last normalized direction from the overlay to the pointer. It is kept between
    /// events, so a call made without the mouse button held reuses the previous direction.
    /// </summary>
    Vector2 movement = new Vector2();
    /// <summary>
    /// The pointer angle at press, subtracted on drag so the turn is measured from where the grab
    /// started.
    /// </summary>
    float offsetAngleButton;
    /// <summary>
    /// The machine's z rotation at press. Drag results are added to this instead of to the live
    /// angle, so snapping does not build up over frames.
    /// </summary>
    float offsetAngleMachine;

    // Start is called before the first frame update
    override public void Start()
    {
        base.Start();

        btnRemove.SetAction(OnRemoveClick);
        btnRotate.SetAction(OnRotateClick);
        btnScale.SetAction(OnScaleClick);
        btnFlip.SetAction(OnFlipClick);
    }

    /// <summary>
    /// Null means black, and alpha is forced to 0.1 in both cases so the overlay stays faint.
    /// </summary>
    public void SetColor(Color? color = null)
    {
        Color colorNew = (color != null) ? (Color)color : Color.black;
        colorNew.a = 0.1f;
        GetComponent<SpriteRenderer>().color = colorNew;
    }

    /// <summary>
    /// Lets a caller tell whether a hit collider belongs to one of the four buttons rather than to
    /// something beneath them.
    /// </summary>
    public bool CheckClickButton(Collider2D col2d)
    {
        if (btnRemove.GetComponent<Collider2D>() == col2d) return true;
        if (btnRotate.GetComponent<Collider2D>() == col2d) return true;
        if (btnScale.GetComponent<Collider2D>() == col2d) return true;
        if (btnFlip.GetComponent<Collider2D>() == col2d) return true;
        return false;
    }

    public void AttachMachine(BaseMachine machine)
    {
        attachedMachine = machine;
        btnRotate.gameObject.SetActive(machine.rotateAble);
        btnScale.gameObject.SetActive(machine.scaleAble);
        btnRemove.gameObject.SetActive(machine.moveAble);
        btnFlip.gameObject.SetActive(machine.flipAble);

        transform.localPosition = machine.transform.localPosition;
    }

    #region BUTTON EVENT

    /// <summary>
    /// Remove, flip and scale forward to the machine once per press, on ACTION_DOWN only.
    /// </summary>
    void OnRemoveClick(SpriteClick.Action action)
    {
        if (attachedMachine == null) return;


        if (action == SpriteClick.Action.ACTION_DOWN)
        {
            attachedMachine.RemoveClick();
        }
    }
    void OnFlipClick(SpriteClick.Action action)
    {
        if (attachedMachine == null) return;

        if (action == SpriteClick.Action.ACTION_DOWN)
        {
            attachedMachine.FlipClick();
        }
    }
    void OnRotateClick(SpriteClick.Action action)
    {
        if (attachedMachine != null)
        {
            Vector2 mousePos = GetTouchPos();
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(mousePos);

            if (action == SpriteClick.Action.ACTION_DOWN)
            {
                Vector2 positionMachine = transform.localPosition;

                if (Input.GetMouseButtonDown(0))
                {
                    movement = worldPoint - positionMachine;
                    movement.Normalize();
                }
                // Atan2 gives degrees in -180..180 measured from +x, so a pointer straight above
                // gives 90.
                offsetAngleButton = Mathf.Atan2(movement.y, movement.x) * Mathf.Rad2Deg;
                offsetAngleMachine = attachedMachine.transform.localEulerAngles.z;
            }
            else if (action == SpriteClick.Action.ACTION_UP)
            {
                // Releasing straightens the overlay, while the machine keeps its snapped rotation.
                transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            else if (action == SpriteClick.Action.ACTION_DRAG)
            {
                Vector2 positionMachine = transform.localPosition;

                if (Input.GetMouseButton(0))
                {
                    movement = worldPoint - positionMachine;
                    movement.Normalize();
                }

                float angle = Mathf.Atan2(movement.y, movement.x) * Mathf.Rad2Deg;

                transform.localRotation = Quaternion.Euler(0, 0, angle - offsetAngleButton);

                // For example, grabbing at 90°, dragging to 135° with the machine starting at 30°
                // turns the overlay 45° and gives a target of 75°.
                float targetAngle = angle - offsetAngleButton + offsetAngleMachine;
                // Rounds to the nearest multiple of 9: 75/9 = 8.33 rounds to 8, giving 72°.
                targetAngle = Mathf.RoundToInt(targetAngle / 9) * 9;

                attachedMachine.transform.localRotation = Quaternion.Euler(0, 0, targetAngle);
            }
        }

        // Runs after every rotate event (down, drag and up), unlike the other buttons.
        if (attachedMachine == null) return;
        attachedMachine.RotateClick();
    }
    void OnScaleClick(SpriteClick.Action action)
    {
        if (attachedMachine == null) return;

        if (action == SpriteClick.Action.ACTION_DOWN)
        {
            attachedMachine.ScaleClick();
        }
    }
    #endregion

    // Update is called once per frame
    public void Update()
    {

    }


}
