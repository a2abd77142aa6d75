using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pack's tile in the pack list: name, stars, progress and lock; an unlocked pack opens its
/// level list.
/// </summary>
public class ItemPack : BaseBehaviour
{
    public Text textName;
    public Image imgPack;
    public Text textStar;
    public ProgressBar progressBar;
    public GameObject iconLock;
    public Text textStarUnlock;

    public void InitPack(PackData packData)
    {
        imgPack.sprite = Resources.Load<Sprite>(string.Format(Constant.Resource.PACK_ICON, packData.mode, packData.pack));
        textName.text = packData.GetName();
        textStar.text = packData.GetNumStarCollected() + "/" + packData.GetTotalStar();
        progressBar.SetProgress((float)packData.GetNumLevelComplete() / packData.GetNumLevel());

        // A locked pack shows how many stars it takes to open it.
        iconLock.SetActive(!packData.IsUnlock());
        textStarUnlock.text = "" + packData.GetNumStarUnlock();

        GetComponent<BaseButton>().SetEnable(packData.IsUnlock());

        GetComponent<Button>().onClick.AddListener(delegate {
            GameManager.selectingPack = packData;
            MySceneManager.Instance.ChangeScene(EScene.SELECT_LEVEL);
        });
    }
}
