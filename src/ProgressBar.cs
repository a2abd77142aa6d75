/*
 * Sets the fill amount of the assigned progress image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : BaseBehaviour {

    public Image progress;

    public void SetProgress(float p)
    {
        progress.fillAmount = p;
    }
}
