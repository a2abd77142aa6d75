// The scenes, built as the engine would load them; each object is named as the script field it fills.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// Slots sit at x = -150 + 60 * i, so six slots span -150 to 150 inside the 384-wide box.
        /// </summary>
        public const int BoxSlots = 6;

        public static void Register()
        {
            Engine.RegisterScene("SPLASH", () =>
            {
                Transform canvas = Base().transform;
                GameObject music = Go("BgMusic");
                Add<AudioSource>(music).loop = true;
                var bgMusic = Add<BgMusic>(music);
                bgMusic.as_normalClick = Add<AudioSource>(Go("as_normalClick", music.transform));
                bgMusic.as_win = Add<AudioSource>(Go("as_win", music.transform));
                var splash = Add<SplashController>(Go("SplashController"));
                splash.logoStudio = Image("logoStudio", canvas, 0, 20);
                splash.logoGame = Image("logoGame", canvas, 0, -20);
                var notification = Add<DialogNotificationPrefab>(Go("DialogNotification"));
                // The panel is sized like the canvas and holds the dialog. Making it inactive last
                // leaves the whole notification hidden, and its children stay inactive with it.
                GameObject panel = Ui("panel", notification.transform, 0, 0, 384, 240);
                notification.dialog = Ui("dialog", panel.transform, 0, 0, 200, 120);
                notification.txtTitle = Text("txtTitle", notification.dialog.transform, 0, 40);
                notification.txtContent = Text("txtContent", notification.dialog.transform, 0, 0);
                panel.SetActive(false);
            });
            Engine.RegisterScene("HOME", () =>
            {
                Transform canvas = Base().transform;
                Text("title", canvas, 0, 90, "{{GAME_NAME}}", true);
                var home = Add<HomeController>(Go("HomeController"));
                home.btnStart = Button("btnStart", canvas, 0, 20, "{{START}}");
                home.btnSelectPack = Button("btnSelectPack", canvas, 0, -10, "{{SELECT_PACK}}");
                home.btnSetting = Button("btnSetting", canvas, -150, 100, "{{SETTING}}");
                home.btnRemoveAds = Button("btnRemoveAds", canvas, -150, -100, "{{REMOVE_ADS}}");
                home.btnShop = Button("btnShop", canvas, 150, -100, "{{SHOP}}");
                home.btnRank = Button("btnRank", canvas, 150, 100, "{{RANK}}");
            });
            Engine.RegisterScene("SELECTPACK", () => Selection<SelectPack>("{{SELECT_PACK}}", Prefabs.ItemPack, (scene, back, list, item, stars) =>
            {
                scene.btnBack = back;
                scene.list = list;
                scene.item = item;
                scene.viewAllStarCollected = stars;
            }));
            Engine.RegisterScene("SELECTLEVEL", () => Selection<SelectLevel>("{{SELECT_LEVEL}}", Prefabs.ItemLevel, (scene, back, list, item, stars) =>
            {
                scene.btnBack = back;
                scene.list = list;
                scene.item = item;
                scene.viewAllStarCollected = stars;
            }));
            Engine.RegisterScene("CLASSICGAME", () =>
            {
                Canvas canvas = Base();
                Transform ui = canvas.transform;
                GameObject boardObject = Go("MachineBoard");
                var board = Add<MachineBoard>(boardObject);
                board.canvas = canvas;
                // The board view is 16 x 8 world units. That matches the canvas's 16-unit width
                // (384 / 24).
                board.boardView = Go("boardView", boardObject.transform, 0, 1);
                var view = Add<BoxCollider2D>(board.boardView);
                view.size = new Vector2(16, 8);
                view.isTrigger = true;

                board.textLevel = Text("textLevel", ui, 0, 110);
                board.textMission = Text("textMission", ui, 0, 98);
                board.textPressStop = Text("textPressStop", ui, 0, 86, "{{PRESS_STOP}}");
                board.btnPause = Button("btnPause", ui, -170, 105, "{{PAUSE}}");
                board.btnRestart = Button("btnRestart", ui, -140, 105, "{{RESTART}}");
                board.btnHint = Button("btnHint", ui, 140, 105, "{{HINT}}");
                board.textHint = Text("textHint", board.btnHint.transform, 10, -8);
                board.freeHint = Image("freeHint", board.btnHint.transform, -10, -8).gameObject;
                board.btnShop = Button("btnShop", ui, 170, 105, "{{SHOP}}");
                board.btnPlay = Button("btnPlay", ui, 170, -70, "{{PLAY}}");
                // btnStop shares its spot with btnPlay at (170, -70).
                board.btnStop = Button("btnStop", ui, 170, -70, "{{STOP}}");
                board.btnSaveNewLevel = Button("btnSaveNewLevel", ui, -170, -70, "{{SAVE_LEVEL}}");
                board.btnTestLevel = Button("btnTestLevel", ui, -140, -70, "{{TEST_LEVEL}}");
                board.threeStar = ThreeStar(ui, 0, 70);
                // board.stars refers to the same array the ThreeStar holds.
                board.stars = board.threeStar.stars;

                GameObject box = Ui("machineBox", ui, 0, -100, 384, 40);
                box.tag = "MachineBox";
                board.machineBox = Add<MachineBox>(box);
                // The list is made here and filled in slot order, so items[i] names the slot at
                // index i.
                board.machineBox.items = new System.Collections.Generic.List<MachineInBox>();
                for (int i = 0; i < BoxSlots; i++)
                {
                    GameObject slot = Ui("items[" + i + "]", box.transform, -150 + 60 * i, 0, 40, 40);
                    var machineInBox = Add<MachineInBox>(slot);
                    machineInBox.icon = Image("icon", slot.transform);
                    machineInBox.viewNumMachine = Ui("viewNumMachine", slot.transform, 12, -12);
                    machineInBox.textNumMachine = Text("textNumMachine", machineInBox.viewNumMachine.transform, 0, 0);
                    board.machineBox.items.Add(machineInBox);
                }
            });
        }

        /// <summary>A selection scene: its back button, the list its items go into, the item prefab and the star total.</summary>
        static void Selection<T>(string title, string itemPath, System.Action<T, Button, GameObject, GameObject, TextBesideIcon> wire) where T : MonoBehaviour
        {
            Transform canvas = Base().transform;
            Text("title", canvas, 0, 100, title, true);
            // Arguments run left to right, so the scene script exists before its button, list and
            // star view. The item is loaded by the path Prefabs registers it under.
            wire(Add<T>(Go(typeof(T).Name)), Button("btnBack", canvas, -170, 100, "{{BACK}}"), Ui("list", canvas, 0, 0, 300, 160),
                Resources.Load<GameObject>(itemPath), TextBesideIcon("viewAllStarCollected", canvas, 150, 100));
        }

        /// <summary>Each scene's camera and its canvas, one UI unit being 1/24 of a world unit.</summary>
        static Canvas Base()
        {
            // The MainCamera tag lets Camera.main find this camera. The canvas scale turns 384 x
            // 240 UI units into 16 x 10 world units.
            GameObject camera = Go("Main Camera");
            camera.tag = "MainCamera";
            GameObject canvasObject = Ui("Canvas", null, 0, 0, 384, 240);
            canvasObject.tag = "MainCanvas";
            canvasObject.transform.localScale = new Vector3(UiScale, UiScale, 1);
            var canvas = Add<Canvas>(canvasObject);
            canvas.worldCamera = Add<Camera>(camera);
            return canvas;
        }
    }
}
