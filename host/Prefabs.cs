// The prefabs the scripts load by Resources path, built as the engine's editor would have saved them.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Register builds each factory on top of Build's helpers and ends by registering the machines.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// These are the Resources paths the list items are registered under.
        /// </summary>
        public const string ItemPack = "Prefabs/UI/ItemPack";
        public const string ItemLevel = "Prefabs/UI/ItemLevel";

        public static void Register()
        {
            // Every dialog's controls are children of its "dialog" panel, placed relative to the
            // panel's centre.
            Dialog<DialogClassicGameMissionPrefab>("DialogClassicGameMission", (d, t) =>
            {
                d.textLevel = Text("textLevel", t, 0, 40);
                d.textMission = Text("textMission", t, 0, 20);
                d.imgMission = Image("imgMission", t, 0, 0);
                d.btnPlay = Button("btnPlay", t, 0, -40, "{{PLAY}}");
            });
            Dialog<DialogClassicGameCompletePrefab>("DialogClassicGameComplete", (d, t) =>
            {
                d.threeStar = ThreeStar(t, 0, 40);
                d.btnShop = Button("btnShop", t, -60, 60, "{{SHOP}}");
                d.btnRemoveAds = Button("btnRemoveAds", t, 60, 60, "{{REMOVE_ADS}}");
                // The "{{...}}" labels get a TextLocallize in upper case, as Build.Text and
                // Build.Button set up.
                d.btnResumse = Button("btnResumse", t, -60, -20, "{{BACK_TO_SETUP}}");
                d.btnRestart = Button("btnRestart", t, -20, -20, "{{RESTART}}");
                d.btnSelectLevel = Button("btnSelectLevel", t, 20, -20, "{{SELECT_LEVEL}}");
                d.btnNextLevel = Button("btnNextLevel", t, 60, -20, "{{NEXT_LEVEL}}");
            });
            Dialog<DialogClassicGamePausePrefab>("DialogClassicGamePause", (d, t) =>
            {
                d.btnSelectLevel = Button("btnSelectLevel", t, 0, 40, "{{SELECT_LEVEL}}");
                // The sound and music buttons get no label, so they have no text child.
                d.btnSound = Button("btnSound", t, -30, 20);
                d.btnMusic = Button("btnMusic", t, 30, 20);
                d.btnShop = Button("btnShop", t, 0, 0, "{{SHOP}}");
                d.btnHome = Button("btnHome", t, -30, -20, "{{HOME}}");
                d.btnResume = Button("btnResume", t, 30, -20, "{{RESUME}}");
            });
            Dialog<DialogConfirmPrefab>("DialogConfirm", (d, t) =>
            {
                d.textContent = Text("textContent", t, 0, 20);
                // btnOk is built without a label. Its plain "OK" text is added by hand so that
                // d.textButton can hold it, and since it does not start with {{ it gets no
                // TextLocallize.
                d.btnOk = Button("btnOk", t, -30, -20);
                d.textButton = Text("textButton", d.btnOk.transform, 0, 0, "OK");
                d.btnCancel = Button("btnCancel", t, 30, -20, "{{CANCEL}}");
            });
            Dialog<DialogHintPrefab>("DialogHint", (d, t) =>
            {
                d.textLevel = Text("textLevel", t, 0, 40);
                d.imgHint = Image("imgHint", t, 0, 0);
                d.btnClose = Button("btnClose", t, 0, -40, "{{CLOSE}}");
            });
            Dialog<DialogNotifyPrefab>("DialogNotify", (d, t) =>
            {
                d.textContent = Text("textContent", t, 0, 20);
                // Here "OK" is a label through Button, but it still gets no TextLocallize because
                // it lacks {{.
                d.btnOk = Button("btnOk", t, 0, -20, "OK");
            });
            Dialog<DialogSettingPrefab>("DialogSetting", (d, t) =>
            {
                d.btnRemoveAds = Button("btnRemoveAds", t, 0, 60, "{{REMOVE_ADS}}");
                d.btnSound = Button("btnSound", t, -30, 30);
                d.btnMusic = Button("btnMusic", t, 30, 30);
                d.btnRate = Button("btnRate", t, -40, 0, "{{RATE}}");
                d.btnFacebook = Button("btnFacebook", t, 0, 0, "Facebook");
                d.btnInsta = Button("btnInsta", t, 40, 0, "Instagram");
                d.btnClose = Button("btnClose", t, 0, -40, "{{CLOSE}}");
            });
            Dialog<DialogShopPrefab>("DialogShop", (d, t) =>
            {
                d.txtHint = Text("txtHint", t, 0, 30);
                // The watch-video button is kept in no field. It reaches the dialog only through
                // an InspectorCall that invokes onWatchVideoReward by name, and nameof keeps that
                // name in step with the method.
                Bind(Button("btnWatchVideo", t, 0, 0, "{{WATCH_VIDEO}}"), d, nameof(DialogShopPrefab.onWatchVideoReward));
                d.btnClose = Button("btnClose", t, 0, -40, "{{CLOSE}}");
            });

            Engine.RegisterPrefab(ItemPack, () =>
            {
                // The item's root is itself a Button, with its Image and BaseButton, at the scene
                // root.
                Button button = Button("ItemPack", null, 0, 0);
                Transform t = button.transform;
                // global:: is needed because inside Prefabs the name ItemPack means the string
                // constant above, not the type.
                var item = Add<global::ItemPack>(button.gameObject);
                item.textName = Text("textName", t, 0, 10);
                item.imgPack = Image("imgPack", t, 0, 0);
                item.textStar = Text("textStar", t, 0, -10);
                item.progressBar = Add<ProgressBar>(Ui("progressBar", t, 0, -20));
                item.progressBar.progress = Image("progress", item.progressBar.transform);
                item.iconLock = Image("iconLock", t, 10, 10).gameObject;
                // The unlock count is a child of the lock icon, so it is hidden whenever the
                // icon's object is deactivated.
                item.textStarUnlock = Text("textStarUnlock", item.iconLock.transform, 0, 0);
                return button.gameObject;
            });
            Engine.RegisterPrefab(ItemLevel, () =>
            {
                Button button = Button("ItemLevel", null, 0, 0);
                Transform t = button.transform;
                var item = Add<global::ItemLevel>(button.gameObject);
                item.background = Image("background", t).gameObject;
                item.textLevel = Text("textLevel", t, 0, 0);
                item.imgLevel = Image("imgLevel", t, 0, 5);
                item.tickLevelComplete = Image("tickLevelComplete", t, 10, 10).gameObject;
                item.iconLock = Image("iconLock", t, -10, 10).gameObject;
                item.viewStar = Ui("viewStar", t, 0, -10);
                // The level item's stars are closer than the ThreeStar's: a gap of 8, giving -8, 0
                // and 8 within viewStar.
                item.stars = Stars(item.viewStar.transform, 0, 0, 8);
                return button.gameObject;
            });

            Engine.RegisterPrefab(Constant.Resource.PREFAB_MACHINE_BUTTON, () =>
            {
                GameObject go = Go("MachineButton");
                var machineButton = Add<MachineButton>(go);
                Add<SpriteRenderer>(go);
                Add<BoxCollider2D>(go).size = new Vector2(1.2f, 1.2f);
                // The four handles sit on the corners at plus or minus 0.8. Each has its own 0.5
                // box, so a click on a handle hits it rather than the 1.2 body box around the
                // centre.
                machineButton.btnRemove = Handle("btnRemove", go.transform, -0.8f, 0.8f);
                machineButton.btnRotate = Handle("btnRotate", go.transform, 0.8f, 0.8f);
                machineButton.btnScale = Handle("btnScale", go.transform, 0.8f, -0.8f);
                machineButton.btnFlip = Handle("btnFlip", go.transform, -0.8f, -0.8f);
                return go;
            });
            Engine.RegisterPrefab(Constant.Resource.PREFAB_WIRE_PULLEY, () =>
            {
                GameObject go = Go("WirePulley");
                Add<LineRenderer>(go);
                Add<WirePulley>(go);
                return go;
            });
            Engine.RegisterPrefab(Constant.Resource.PREFAB_STAR_IN_BOARD, () =>
            {
                GameObject go = Go("StarInBoard");
                Add<StarInBoard>(go);
                Add<SpriteRenderer>(go).sprite = Resources.Load<Sprite>("Images/star-board");
                // The board star is a trigger circle of radius 0.3, so parts pass through it while
                // still meeting it.
                var collider = Add<CircleCollider2D>(go);
                collider.radius = 0.3f;
                collider.isTrigger = true;
                return go;
            });

            // The machines come last, after the shared prefabs.
            Machines.Register();
        }

        static SpriteClick Handle(string name, Transform parent, float x, float y)
        {
            GameObject go = Go(name, parent, x, y);
            Add<SpriteRenderer>(go);
            Add<BoxCollider2D>(go).size = new Vector2(0.5f, 0.5f);
            return Add<SpriteClick>(go);
        }

        /// <summary>A dialog: a stretched root holding the script, and the "dialog" panel that scales in.</summary>
        static void Dialog<T>(string name, Action<T, Transform> wire) where T : MonoBehaviour
        {
            // The root is 384 by 240 and the panel 200 by 160. The panel reaches the script
            // through reflection, so T needs a public instance field named dialog that accepts a
            // GameObject. The wire step gets the panel's transform, so every control becomes the
            // panel's child.
            Engine.RegisterPrefab("Prefabs/Dialog/" + name, () =>
            {
                GameObject root = Ui(name, null, 0, 0, 384, 240);
                T dialogScript = root.AddComponent<T>();
                GameObject panel = Ui("dialog", root.transform, 0, 0, 200, 160);
                dialogScript.GetType().GetField("dialog").SetValue(dialogScript, panel);
                wire(dialogScript, panel.transform);
                return root;
            });
        }
    }
}
