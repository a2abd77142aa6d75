using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogNotificationPrefab : MonoBehaviour
{
    public static DialogNotificationPrefab ins;
    public Text txtTitle, txtContent;
    public GameObject dialog;

    /// <summary>
    /// Keeps a single instance across scene loads; any later copy destroys itself.
    /// </summary>
    public void Awake()
    {
        if (ins == null)
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void onClose()
    {
        // The parent is hidden only after the 0.2 s shrink ends, so the animation stays visible.
        dialog.transform.DOScale(Vector3.zero, 0.2f).OnComplete(()=>{
            dialog.transform.parent.gameObject.SetActive(false);
        });
    }

    public void setText(string title, string content)
    {
        // Stops a close still shrinking, so it cannot hide the new notice, then resets to zero scale
        // so every call grows from nothing over 0.2 s.
        dialog.transform.DOKill();
        dialog.transform.localScale = Vector3.zero;
        dialog.transform.parent.gameObject.SetActive(true);
        txtTitle.text = title;
        txtContent.text = content;
        dialog.transform.DOScale(Vector3.one, 0.2f);
    }

}
