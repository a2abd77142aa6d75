/*
 * Tests of the menu scenes and shared UI: splash, home, pack and level selection, unlock rules,
 * localization, settings, shop, music and buttons, and the generic dialogs. They use the same
 * World helper as the board tests and seed progress through PackData, LevelData and PlayerPrefs.
 * Tests that need locks turn editor mode off inside try/finally and always set it back on, since
 * the other tests run with it on. Sound and music switches are likewise restored after being
 * changed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Starts the World before each lookup so pack data is loaded.
    /// </summary>
    static PackData Pack(int pack)
    {
        World.Start();
        return GameManager.GetModeData(0).GetPackData(pack);
    }

    [Fact]
    public void SplashFadesInTheLogoThenOpensHomeWithTheGameDataLoaded()
    {
        World.Start();
        // These values are recorded by World while it runs the splash scene.
        Assert.True(World.logoAlphaDuringSplash > 0.99f);
        Assert.Equal("HOME", World.sceneAfterSplash);
        Assert.False(World.soundOnAfterSplash);
        // Mode 0 is expected to hold exactly packs 1 and 2.
        Assert.Equal(new[] { 1, 2 }, GameManager.GetModeData(0).GetListPack().Select(p => p.pack));
        Assert.NotNull(GameManager.GetHintData(new LevelData.LevelInfo { mode = 0, pack = 1, level = 1 }));
        Assert.Equal("Level {0}", Locallize.GetText(TextConst.LEVEL_FM));
    }

    [Fact]
    public void HomeStartOpensTheLevelLastPlayed()
    {
        // With cleared prefs, Start opens level 1. After pack 2, level 5 is stored as last played,
        // Start opens that level.
        PlayerPrefs.DeleteAll();
        World.Go(EScene.HOME);
        World.Click("btnStart");
        World.Wait(0.1f);
        Assert.Equal("CLASSICGAME", Engine.sceneName);
        Assert.Equal(1, GameManager.selectingLevel.levelInfo.level);

        PlayerPrefs.SetInt("pref_last_pack", 2);
        PlayerPrefs.SetInt("pref_last_level", 5);
        World.Go(EScene.HOME);
        World.Click("btnStart");
        World.Wait(0.1f);
        Assert.Equal(5, GameManager.selectingLevel.levelInfo.level);
        Assert.Equal(2, GameManager.selectingPack.pack);
    }

    [Fact]
    public void PackListShowsEachPackAndGoesBackHome()
    {
        PlayerPrefs.DeleteAll();
        // With 3 stars per level, pack 1 (levels 1-3) reads "2/9" and pack 2 (levels 4-5) "0/6".
        // One of 3 levels complete gives fill 1/3, and the total reads "02/15".
        Pack(1).GetLevelData(1).CompleteLevel(2);
        World.Go(EScene.SELECT_PACK);
        ItemPack[] items = World.All<ItemPack>();
        Assert.Equal(new[] { "01-03", "04-05" }, items.Select(i => i.textName.text));
        Assert.Equal(new[] { "2/9", "0/6" }, items.Select(i => i.textStar.text));
        Assert.Equal(1f / 3, items[0].progressBar.progress.fillAmount, 3);
        // Editor mode is on here, and pack 2 is expected to show no lock even though 2 stars are
        // below the 6 it needs.
        Assert.False(items[1].iconLock.activeSelf);
        Assert.Equal("6", items[1].textStarUnlock.text);
        Assert.Equal("02/15", World.One<SelectPack>().viewAllStarCollected.textContent.text);

        World.Click("ItemPack(Clone)#2");
        World.Wait(0.1f);
        Assert.Equal("SELECTLEVEL", Engine.sceneName);
        Assert.Equal(2, GameManager.selectingPack.pack);
        World.Click("btnBack");
        World.Wait(0.1f);
        Assert.Equal("SELECTPACK", Engine.sceneName);
        World.Click("btnBack");
        World.Wait(0.1f);
        Assert.Equal("HOME", Engine.sceneName);
    }

    [Fact]
    public void LevelListShowsStarsTickAndLockAndOpensALevel()
    {
        PlayerPrefs.DeleteAll();
        Pack(1).GetLevelData(1).CompleteLevel(3);
        GameManager.selectingPack = Pack(1);
        GameManager.editorMode.enable = false;
        try
        {
            World.Go(EScene.SELECT_LEVEL);
        }
        finally
        {
            // Set back on even if the scene load throws.
            GameManager.editorMode.enable = true;
        }
        ItemLevel[] items = World.All<ItemLevel>();
        Assert.Equal(new[] { "1", "2", "3" }, items.Select(i => i.textLevel.text));
        Assert.True(items[0].tickLevelComplete.activeSelf);
        Assert.False(items[1].tickLevelComplete.activeSelf);
        Assert.Equal("star-e", items[0].stars[2].icon.sprite.name);
        Assert.Equal("star-d", items[1].stars[0].icon.sprite.name);
        // With editor mode off, level 3 is locked and a click on it is reported as not
        // interactable.
        Assert.True(items[2].iconLock.activeSelf);
        Assert.Contains("not interactable", World.Click("ItemLevel(Clone)#3"));
        // Only pack 1 counts here: 3 stars out of 9.
        Assert.Equal("03/09", World.One<SelectLevel>().viewAllStarCollected.textContent.text);

        World.Click("ItemLevel(Clone)#1");
        World.Wait(0.1f);
        Assert.Equal("CLASSICGAME", Engine.sceneName);
        Assert.Equal(1, GameManager.selectingLevel.levelInfo.level);
    }

    [Fact]
    public void LevelsAndPacksUnlockInOrderOutsideEditorMode()
    {
        PlayerPrefs.DeleteAll();
        GameManager.editorMode.enable = false;
        try
        {
            LevelData level1 = Pack(1).GetLevelData(1), level2 = Pack(1).GetLevelData(2);
            Assert.True(level1.IsUnlock());
            Assert.False(level2.IsUnlock());
            // UnlockNextLevel returns the same LevelData instance it unlocks.
            Assert.Same(level2, GameManager.UnlockNextLevel(level1));
            Assert.True(level2.IsUnlock());
            Assert.True(Pack(2).GetLevelData(4).IsUnlock());

            // Pack 2 needs 6 stars. Levels 1 and 2 give 3 + 2 = 5, which keeps it locked, and
            // level 3's one star makes 6.
            Assert.Equal(6, Pack(2).GetNumStarUnlock());
            level1.CompleteLevel(3);
            level2.CompleteLevel(2);
            Assert.False(Pack(2).IsUnlock());
            Pack(1).GetLevelData(3).CompleteLevel(1);
            Assert.True(Pack(2).IsUnlock());
        }
        finally
        {
            GameManager.editorMode.enable = true;
        }
    }

    [Fact]
    public void TextsComeFromTheLocalizationWithKeyLabelsReplaced()
    {
        World.Go(EScene.HOME);
        Assert.Equal("START", GameObject.Find("btnStart").GetComponentsInChildren<Text>()[0].text);
        Assert.Equal("Machine Puzzle", Locallize.GetText("game_name"));
        // A missing key comes back as the key in upper case, and an unknown level gives an empty
        // string.
        Assert.Equal("NO_SUCH_KEY", Locallize.GetText("no_such_key"));
        Assert.Equal("", Locallize.GetTextLevel(new LevelData.LevelInfo { mode = 0, pack = 9, level = 9 }));
        Assert.Equal("Bring the baseball to the flag.", Locallize.GetTextLevel(new LevelData.LevelInfo { mode = 0, pack = 1, level = 3 }));

        // TextLocallize replaces a {{key}} label with its text. Text without braces stays as is,
        // even with upper set, after a 0.02 s wait lets the components run.
        Text label = new GameObject("label", typeof(RectTransform)).AddComponent<Text>();
        label.text = "{{next_level}}";
        label.gameObject.AddComponent<TextLocallize>();
        Text plain = new GameObject("plain", typeof(RectTransform)).AddComponent<Text>();
        plain.text = "as is";
        plain.gameObject.AddComponent<TextLocallize>().upper = true;
        World.Wait(0.02f);
        Assert.Equal("Next level", label.text);
        Assert.Equal("as is", plain.text);
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicKeepThemAndOpenTheAddresses()
    {
        World.Go(EScene.HOME);
        World.Click("btnSetting");
        World.Wait(0.4f);
        var settings = World.One<DialogSettingPrefab>();
        Assert.Equal("ico-music-e", settings.btnMusic.GetComponent<Image>().sprite.name);
        World.Click("dialog/btnSound");
        World.Click("dialog/btnMusic");
        try
        {
            Assert.Equal("ico-sound-d", settings.btnSound.GetComponent<Image>().sprite.name);
            Assert.False(BgMusic.ins.GetComponent<AudioSource>().isPlaying);
            // InitSound reloads the switches, showing that the off state was stored.
            SoundManager.InitSound();
            Assert.False(SoundManager.IsOnSound());
            Assert.False(SoundManager.IsOnMusic());
        }
        finally
        {
            // Both switches are turned back on even if an assertion fails.
            SoundManager.SetOnSound(true);
            SoundManager.SetOnMusic(true);
        }

        string output = World.Output(() =>
        {
            World.Click("dialog/btnRate");
            World.Click("dialog/btnFacebook");
            World.Click("dialog/btnInsta");
        });
        Assert.Contains("OpenURL: market://details", output);
        // Splitting on the address counts its occurrences: the two social buttons together must
        // log it twice.
        Assert.Equal(2, output.Split("OpenURL: https://www.facebook.com/").Length - 1);
        World.Click("dialog/btnClose");
        World.Wait(0.3f);
        Assert.Empty(World.All<DialogSettingPrefab>());
    }

    [Fact]
    public void ShopShowsTheHintCountAndFollowsItsChangesUntilItCloses()
    {
        PlayerPrefs.DeleteAll();
        World.Go(EScene.HOME);
        World.Click("btnShop");
        World.Wait(0.4f);
        var shop = World.One<DialogShopPrefab>();
        // Cleared prefs give 2 hints. While open, the shop follows changes (2 + 3 = 5); after it
        // closes, a further +1 no longer reaches its text.
        Assert.Equal("2", shop.txtHint.text);
        AppUtils.UpdateNumHint(3);
        Assert.Equal("5", shop.txtHint.text);
        World.Click("dialog/btnClose");
        World.Wait(0.3f);
        Assert.Empty(World.All<DialogShopPrefab>());
        AppUtils.UpdateNumHint(1);
        Assert.Equal("5", shop.txtHint.text);
    }

    [Fact]
    public void MusicFollowsItsSwitchAndButtonsClickAndDim()
    {
        World.Go(EScene.HOME);
        AudioSource music = BgMusic.ins.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        SoundManager.SetOnMusic(false);
        Assert.False(music.isPlaying);
        SoundManager.SetOnMusic(true);
        Assert.True(music.isPlaying);

        var button = GameObject.Find("btnRank").GetComponent<BaseButton>();
        // Stopping the click sound first means isPlaying afterwards proves the release started it.
        BgMusic.ins.as_normalClick.Stop();
        button.OnPointerDown(new PointerEventData());
        // Pointer down dims both the image and its child text to alpha 0.64, and pointer up
        // restores 1.
        Assert.Equal(0.64f, button.GetComponent<Image>().color.a);
        Assert.Equal(0.64f, button.GetComponentsInChildren<Text>()[0].color.a);
        button.OnPointerUp(new PointerEventData());
        Assert.Equal(1f, button.GetComponent<Image>().color.a);
        Assert.True(BgMusic.ins.as_normalClick.isPlaying);
    }

    [Fact]
    public void NotifyAndConfirmDialogsReportTheChoiceAndTheNotificationPanelCloses()
    {
        World.Go(EScene.HOME);
        // Nullable so the test can tell whether the callback ran at all.
        int? choice = null;
        new DialogConfirm("Sure?", "yes", action => choice = action).Show();
        World.Wait(0.4f);
        var confirm = World.One<DialogConfirmPrefab>();
        Assert.Equal("Sure?", confirm.textContent.text);
        // The button label is shown upper-cased.
        Assert.Equal("YES", confirm.textButton.text);
        World.Click("dialog/btnCancel");
        World.Wait(0.3f);
        Assert.Equal(DialogConfirm.ACTION_CANCEL, choice);
        Assert.Empty(World.All<DialogConfirmPrefab>());

        new DialogNotify("Hello").Show();
        World.Wait(0.4f);
        Assert.Equal("Hello", World.One<DialogNotifyPrefab>().textContent.text);
        World.Click("dialog/btnOk");
        World.Wait(0.3f);
        Assert.Empty(World.All<DialogNotifyPrefab>());

        // The notification panel stays hidden until setText, then shows with full scale after 0.3
        // s, and onClose hides it again.
        var notification = DialogNotificationPrefab.ins;
        GameObject panel = notification.dialog.transform.parent.gameObject;
        Assert.False(panel.activeSelf);
        notification.setText("News", "Body");
        World.Wait(0.3f);
        Assert.True(panel.activeSelf);
        Assert.Equal(Vector3.one, notification.dialog.transform.localScale);
        Assert.Equal("Body", notification.txtContent.text);
        notification.onClose();
        World.Wait(0.3f);
        Assert.False(panel.activeSelf);
    }
}
