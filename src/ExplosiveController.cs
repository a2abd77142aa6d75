/*
 * Plays a TNT blast: on enable it scales up from zero and then switches itself off. While the
 * board is running, each collider it touches is pushed away. Any touched object tagged as a
 * detonator, TNT or breakable brick is also set off through its machine's runMachine.
 */
using DG.Tweening;
using UnityEngine;

public class ExplosiveController : MonoBehaviour
{
    public void Start()
    {
        transform.localScale = Vector2.zero;
    }

    private void OnEnable()
    {
        // The blast grows from zero over 0.3 s and then disables itself; each later enable plays it
        // again.
        transform.localScale = Vector2.zero;
        transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (GameManager.board.state == BoardState.RUN)
        {
            if (col.gameObject.tag.Equals("Detonator"))
            {
                col.transform.parent.gameObject.GetComponent<BaseMachine>().runMachine();
            }
            if (col.GetComponent<Rigidbody2D>() != null)
            {
                // The push follows the unit vector from the blast center to the body. When that
                // direction is mostly vertical, its horizontal part is boosted by 1.6, so (0.6,
                // 0.8) becomes (0.96, 0.8) before the 500 multiplier.
                Vector3 dir = (col.transform.position - transform.position).normalized;

                if (Mathf.Abs(dir.x) < Mathf.Abs(dir.y))
                {
                    dir.x = 1.6f * dir.x;
                }

                col.GetComponent<Rigidbody2D>().AddForce(new Vector2(dir.x,dir.y) * 500 );
            }

            if (col.gameObject.tag.Equals("TNT"))
            {
                col.gameObject.GetComponent<BaseMachine>().runMachine();
            }

            if (col.gameObject.tag.Equals("BrickBreak"))
            {
                col.gameObject.GetComponent<BaseMachine>().runMachine();
            }
        }
    }
}
