/*
 * Home menu screen that wires its six buttons to handlers in Start. Start resumes the last mode,
 * pack and level stored in PlayerPrefs, and Select Pack opens the pack list in classic mode.
 * Setting and Shop open dialogs, Remove Ads also opens the shop dialog, and the rank button has no
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeController : BaseScene
{
    public Button btnStart;
    public Button btnSelectPack;
    public Button btnSetting;
    public Button btnRemoveAds;
    public Button btnShop;
    public Button btnRank;

    public override void Start()
    {
        btnStart.onClick.AddListener(OnStartClick);
        btnSelectPack.onClick.AddListener(OnSelectPackClick);
        btnSetting.onClick.AddListener(OnSettingClick);
        btnRemoveAds.onClick.AddListener(OnRemoveAdsClick);
        btnShop.onClick.AddListener(OnShopClick);
        btnRank.onClick.AddListener(OnRankClick);
    }

    private void OnStartClick()
    {
        // Missing keys fall back to classic mode, pack 1 and level 1.
        int lastModeClicked = PlayerPrefs.GetInt("pref_last_mode", (int) Constant.GameMode.CLASSIC);
        int lastPackClicked = PlayerPrefs.GetInt("pref_last_pack", 1);
        int lastLevelClicked = PlayerPrefs.GetInt("pref_last_level", 1);

        GameManager.gameMode = (Constant.GameMode) lastModeClicked;
        GameManager.selectingPack = GameManager.GetModeData(lastModeClicked).GetPackData(lastPackClicked);
        // The level is looked up inside the pack chosen on the line above, so selectingPack must
        // be set before selectingLevel.
        GameManager.selectingLevel = GameManager.selectingPack.GetLevelData(lastLevelClicked);

        MySceneManager.Instance.ChangeScene(EScene.CLASSIC_GAME);
    }

    private void OnSelectPackClick()
    {
        GameManager.gameMode = Constant.GameMode.CLASSIC;
        MySceneManager.Instance.ChangeScene(EScene.SELECT_PACK);
    }

    private void OnSettingClick()
    {
        new DialogSetting().Show();
    }

    private void OnRemoveAdsClick()
    {
        new DialogShop().Show();
    }

    private void OnShopClick()
    {
        new DialogShop().Show();
    }
    
    private void OnRankClick()
    {
    }
}
