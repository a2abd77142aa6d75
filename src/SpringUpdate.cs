using UnityEngine;

/// <summary>
/// Stretches the spring sprite between the anchor and the hand along x.
/// </summary>
public class SpringUpdate : MonoBehaviour
{
    public GameObject achor, hand;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        var distance = Vector2.Distance(achor.transform.position,hand.transform.position);
        // 1.2 is the distance at scale 1; e.g. a 2.4 gap gives x scale 2.
        var scaleX = distance / 1.2f;
        gameObject.transform.localScale = new Vector3(scaleX, 1,1);
    }
}
