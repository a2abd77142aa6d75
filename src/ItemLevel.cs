/*
 * Fills one level button in the level list from a LevelData. It loads the icon by mode, pack and
 * level, then shows collected stars, the completion tick and the lock. When the level is locked it
 * dims the text, background, icon and stars to 0.3 alpha. A click selects the level and opens the
 * game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLevel : BaseBehaviour
{
    public GameObject background;
    public Text textLevel;
    public Image imgLevel;
    public GameObject tickLevelComplete;
    public GameObject iconLock;
    public GameObject viewStar;

    public Star[] stars;

    public void InitLevel(LevelData levelData)
    {
        imgLevel.sprite = Resources.Load<Sprite>(string.Format("Images/DesIcon/icon-level-{0}-{1}-{2}",
                                                                levelData.levelInfo.mode, levelData.levelInfo.pack, levelData.levelInfo.level));
        textLevel.text = "" + levelData.levelInfo.level;

        for (int i = 0; i < stars.Length; i++)
        {
            // Stars light from left to right: with 2 collected and 3 slots, slots 0 and 1 are on
            // and slot 2 is off.
            stars[i].SetActive(i < levelData.GetNumStarCollected());
        }

        tickLevelComplete.SetActive(levelData.IsComplete());
        iconLock.SetActive(!levelData.IsUnlock());
        var colorActive = textLevel.color;
        colorActive.a = 1;
        var colorUnactive = textLevel.color;
        colorUnactive.a = 0.3f;

        textLevel.color = levelData.IsUnlock() ? colorActive : colorUnactive;
        background.GetComponent<Image>().color = levelData.IsUnlock() ? new Color(255f, 255f, 255f, 1f) : new Color(255f, 255f, 255f, 0.3f);
        imgLevel.GetComponent<Image>().color = levelData.IsUnlock() ? new Color(255f, 255f, 255f, 1f) : new Color(255f, 255f, 255f, 0.3f);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].GetComponent<Image>().color = levelData.IsUnlock() ? new Color(255f, 255f, 255f, 1f) : new Color(255f, 255f, 255f, 0.3f);
        }

        GetComponent<BaseButton>().SetEnable(levelData.IsUnlock());

        // A click stores this level as the selection; the mode and pack are left as they are.
        GetComponent<Button>().onClick.AddListener(delegate {
            GameManager.selectingLevel = levelData;
            MySceneManager.Instance.ChangeScene(EScene.CLASSIC_GAME);
        });
    }
}
