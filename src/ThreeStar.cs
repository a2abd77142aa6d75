/*
 * Shows the first N star icons and hides the rest, so SetStar(2) lights two.
 */
using UnityEngine;

public class ThreeStar : BaseBehaviour
{
    public Star[] stars;

    public void SetStar(int star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < star);
        }
    }


}
