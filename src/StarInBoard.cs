/*
 * A collectible star on the board. It restores and saves its local position and fires a callback
 * the first time a machine allowed to collect stars touches it. It can also fly to a UI star slot
 * and reveal it.
 */
using DG.Tweening;
using UnityEngine;

public class StarInBoard : BaseBehaviour
{
    System.Action collectedAction;
    bool collected = false;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();

        // After reparenting, localPosition is measured from the board, which is the space
        // ParseData and GetStarInBoardData use.
        if (GameManager.board != null)
        {
            transform.parent = GameManager.board.transform;
        }
    }

    public void MoveToStar(Canvas canvas, Star target, System.Action moveFinish)
    {
        // Converts the target's world position into canvas space and tweens there over 1 second.
        // The slot is shown and moveFinish runs only when the tween completes.
        Vector2 destination = AppUtils.WorldToUISpace(canvas, target.transform.position);
        transform.DOLocalMove(destination, 1f)
            .OnComplete(() =>
            {
                target.SetActive(true);
                moveFinish();
            });
    }

    public void ParseData(GameData.StarInBoardData data)
    {
        transform.localPosition = new Vector2(data.pos.x, data.pos.y);
    }

    public GameData.StarInBoardData GetStarInBoardData()
    {
        return new()
        {
            pos = new GameData.Vec(transform.localPosition)
        };
    }

    public void SetCollectedAction(System.Action collectedAction)
    {
        this.collectedAction = collectedAction;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collected)
        {
            // A machine's child collider counts too: if the hit object has no BaseMachine, its
            // parent's BaseMachine is used.
            BaseMachine machine = collision.gameObject.GetComponent<BaseMachine>();

            if (machine == null)
            {
                machine = collision.gameObject.transform.parent.GetComponent<BaseMachine>();
            }

            if (machine != null && machine.collectStarAble)
            {
                // Set before the callback, so the callback runs at most once per star.
                collected = true;

                if (collectedAction != null)
                {
                    collectedAction();
                }
            }
        }

    }
}
