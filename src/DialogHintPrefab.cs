/*
 * Renders a DialogHint: Prepare fills the level title and hint image from the data, and Init wires
 * the close button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[PrefabAttribute(name = "Prefabs/Dialog/DialogHint", siblingIndex = 100)]
public class DialogHintPrefab : BaseDialog<DialogHint, DialogHintPrefab>
{
    public Button btnClose;
    public Image imgHint;
    public Text textLevel;

    protected override void Prepare()
    {
        this.textLevel.text = string.Format(Locallize.GetText(TextConst.LEVEL_FM), data.levelInfo.level).ToUpper();
        // The path joins mode, pack and level, e.g. mode 1, pack 2, level 5 gives
        // Images/Hint/img-hint-1-2-5; if no such sprite exists, Resources.Load returns null.
        this.imgHint.sprite = Resources.Load<Sprite>(string.Format("Images/Hint/img-hint-{0}-{1}-{2}",data.levelInfo.mode, data.levelInfo.pack, data.levelInfo.level));
    }

    protected override void Init()
    {
        this.btnClose.onClick.AddListener(this.OnCloseClick);
    }

    public void OnCloseClick()
    {
        this.Close();
    }

}
