// The three scenes the editor's files would hold, built in code and registered with the engine
// stand-in: "Index" (menu), "Main" (the level) and "Test" (click and sound checks).
using Pathfinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using static Example.Assets;

namespace Example
{
    /// <summary>
    /// Each builder runs on every load of its scene, so the scene's objects are made fresh each
    /// time, while the captured Assets and its prefabs stay the same across loads.
    /// </summary>
    public static class Scenes
    {
        public static void Register(Assets assets)
        {
            // Scene names must match the strings given to LoadScene: Session loads Index, and the
            // Index scene's Test button passes Test.
            Engine.AddScene("Index", () => IndexScene(assets));
            Engine.AddScene("Main", () => MainScene(assets));
            Engine.AddScene("Test", () => TestScene(assets));
        }

        static void IndexScene(Assets assets)
        {
            Make("SceneMgr", null, false, typeof(SceneMgr));
            Make("AudioManager", null, false, typeof(AudioManager));
            GameObject canvas = Make("Canvas", null, true, typeof(Canvas));
            GameIndex index = Make("GameIndex", canvas, true, typeof(GameIndex)).GetComponent<GameIndex>();
            // moreConfig is the first level: grade 40, 5 towers, 2 enemies and 2 rounds.
            index.moreConfig = assets.levels[0];
            Button("Start", canvas, "开始游戏", index, "Start2");
            Button("Levels", canvas, "选择关卡", index, "SwitchLevelPanel");
            // This is the only button here with an argument; LoadScene receives the string Test.
            Button("Test", canvas, "测试", index, "LoadScene", "Test");

            GameObject sound = Make("Sound", canvas, true, typeof(Toggle), typeof(AudioToggle));
            // A change to the toggle reaches AudioToggle.OnValueChanged, and Session.Tap flips
            // isOn on a tapped Toggle.
            sound.GetComponent<Toggle>().onValueChanged.AddPersistentListener(sound.GetComponent<AudioToggle>(), "OnValueChanged");

            GameObject panel = Make("LevelPanel", canvas, true, typeof(LevelSelectPanel));
            // The panel and its box are made before SetActive(false), so the panel is hidden from
            // the start with its children already in place.
            panel.SetActive(false);
            index.levelPanel = panel;
            LevelSelectPanel levelSelect = panel.GetComponent<LevelSelectPanel>();
            // The panel holds the same config objects as assets.levels, in the same order.
            levelSelect.levelConfigs.AddRange(assets.levels);
            // The button is the LevelButton prefab under the inactive prefab root, not an object
            // in this scene.
            levelSelect.button = assets.levelButton;
            levelSelect.buttonBox = Make("Box", panel, true).transform;
        }

        static void MainScene(Assets assets)
        {
            GameObject camera = Camera("MainCamera", typeof(CameraMove));
            // The camera's range is a 10 by 8 BoxCollider2D on its own root object, not on the
            // camera.
            camera.GetComponent<CameraMove>().range = Make("CameraRange", null, false, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            camera.GetComponent<CameraMove>().range.size = new Vector2(10, 8);

            GameObject canvas = Make("Canvas", null, true, typeof(Canvas));
            UIManager ui = Make("UIManager", canvas, true, typeof(UIManager)).GetComponent<UIManager>();
            ui.route = assets.route;
            ui.canvas = canvas.GetComponent<Canvas>();
            ui.tipPanel = assets.tipsPanel;
            // The four status labels start empty.
            ui.gradeText = Label("Grade", canvas, "");
            ui.buildCountText = Label("BuildCount", canvas, "");
            ui.round = Label("Round", canvas, "");
            ui.roundTime = Label("RoundTime", canvas, "");
            // Context is an empty UI container under the canvas.
            ui.Context = Make("Context", canvas, true);

            CoreInfoPage info = Make("CoreInfoPage", canvas, true, typeof(CoreInfoPage)).GetComponent<CoreInfoPage>();
            // The page's seven labels are its children and start empty.
            info.title = Label("Title", info.gameObject, "");
            info.life = Label("Life", info.gameObject, "");
            info.atk = Label("Atk", info.gameObject, "");
            info.atkSpeed = Label("AtkSpeed", info.gameObject, "");
            info.recovery = Label("Recovery", info.gameObject, "");
            info.def = Label("Def", info.gameObject, "");
            info.info = Label("Info", info.gameObject, "");
            ui.coreInfoPage = info;

            // Pause is an Image rather than a Text, so it is wired by hand, because Button always
            // makes a Text label.
            GameObject pause = Make("Pause", canvas, true, typeof(Image), typeof(PuseButton), typeof(EventTrigger));
            pause.GetComponent<PuseButton>().run = assets.run;
            pause.GetComponent<PuseButton>().puse = assets.pause;
            var entry = new EventTrigger.Entry();
            // A click calls SwitchPause on the UIManager; the PuseButton only receives the two
            // sprites.
            entry.callback.AddPersistentListener(ui, "SwitchPause");
            pause.GetComponent<EventTrigger>().triggers.Add(entry);
            // GameSpeedText is added to the Speed label's object after Button returns.
            Button("Speed", canvas, "", ui, "SpeedUp").gameObject.AddComponent<GameSpeedText>();
            Button("Menu", canvas, "菜单", ui, "SwitchMenuPanel");

            ui.menuPanel = Make("MenuPanel", canvas, true);
            // Resume calls SwitchMenuPanel, the same call as the Menu button.
            Button("Resume", ui.menuPanel, "继续", ui, "SwitchMenuPanel");
            Button("Reload", ui.menuPanel, "重新开始", ui, "ReloadLevel");
            Button("Home", ui.menuPanel, "返回首页", ui, "ToIndex");
            // The menu panel is hidden only after its buttons are made; the over panel below is
            // built the same way.
            ui.menuPanel.SetActive(false);
            ui.overPanel = Make("OverPanel", canvas, true);
            ui.overPanelTitle = Label("OverTitle", ui.overPanel, "");
            // Again and the menu's Reload both call ReloadLevel, and Home and Index both call
            // ToIndex.
            Button("Again", ui.overPanel, "再来一次", ui, "ReloadLevel");
            Button("Index", ui.overPanel, "返回首页", ui, "ToIndex");
            ui.overPanel.SetActive(false);

            // GameManager starts before TowerManager: the core's Add needs the level's tilemap.
            GameManager game = Make("GameManager", null, false, typeof(GameManager)).GetComponent<GameManager>();
            // The chained assignment sets all four timings to 5.
            game.readyStep = game.roundStep = game.roundKeep = game.lostTime = 5;
            TowerManager towers = Make("TowerManager", null, false, typeof(TowerManager)).GetComponent<TowerManager>();
            towers.corePrefab = assets.core;
            // baseTarget is the ground TowerData.
            towers.baseTarget = assets.ground;
            Make("EnemyManager", null, false, typeof(EnemyManager));
            Make("LogManager", null, false, typeof(LogManager));
            // The one AstarPath goes to GameManager here and to the path probe below.
            game.astarPath = Make("AStar", null, false, typeof(AstarPath)).GetComponent<AstarPath>();

            // Session.Click sends to the EventTrigger on the object named Grid, and both the Main
            // and Test scenes name their grid that way.
            GameObject grid = Make("Grid", null, false, typeof(Map.Level.Level1), typeof(EventTrigger));
            grid.GetComponent<Map.Level.Level1>().cameraMove = camera.GetComponent<CameraMove>();
            var click = new EventTrigger.Entry();
            click.callback.AddPersistentListener(grid.GetComponent<Map.Level.Level1>(), "OnClick");
            grid.GetComponent<EventTrigger>().triggers.Add(click);
            // The grid's transform is the map parent, and EnemyArea below is its child.
            game.mapTransform = grid.transform;
            game.tilemap = Make("EnemyArea", grid, false, typeof(Tilemap)).GetComponent<Tilemap>();
            // x from -6 to 5 and y from -4 to 3 give 12 by 8, which is 96 cells, each set to the
            // shared tile.
            for (int x = -6; x < 6; x++)
                for (int y = -4; y < 4; y++)
                    game.tilemap.SetTile(new Vector3Int(x, y, 0), assets.tile);

            GameObject probe = Make("PathProbe", null, false, typeof(Seeker), typeof(AILerp), typeof(AIDestinationSetter), typeof(PathTest));
            // canMove false keeps the probe in place.
            probe.GetComponent<AILerp>().canMove = false;
            probe.GetComponent<PathTest>().astarPath = game.astarPath;
            // PathTest gets masks 1 and 2, and TowerManager gets the probe's PathTest.
            probe.GetComponent<PathTest>().defaultMask = 1;
            probe.GetComponent<PathTest>().notfindMask = 2;
            towers.pathTest = probe.GetComponent<PathTest>();
        }

        static void TestScene(Assets assets)
        {
            Camera("MainCamera");
            // Tilemap, ClickTest and EventTrigger share one object named Grid, which is what
            // Session.Click sends to; the tilemap starts empty.
            GameObject grid = Make("Grid", null, false, typeof(Tilemap), typeof(ClickTest), typeof(EventTrigger));
            ClickTest clickTest = grid.GetComponent<ClickTest>();
            clickTest.tilemap = grid.GetComponent<Tilemap>();
            clickTest.gameObjectTile = assets.marker;
            // ClickTest receives the Marker prefab and the shared tile.
            clickTest.tileBase = assets.tile;
            var click = new EventTrigger.Entry();
            click.callback.AddPersistentListener(clickTest, "OnClicks");
            grid.GetComponent<EventTrigger>().triggers.Add(click);

            GameObject canvas = Make("Canvas", null, true, typeof(Canvas));
            AudioTest audio = Make("AudioTest", canvas, true, typeof(AudioTest)).GetComponent<AudioTest>();
            // The PlayAudio button calls PlayAudio on the AudioTest.
            Button("PlayAudio", canvas, "播放", audio, "PlayAudio");
        }

        static GameObject Camera(string tag, params System.Type[] scripts)
        {
            // Every camera is named Main Camera, and its tag comes from the parameter. In Unity,
            // Camera.main finds the camera tagged MainCamera, and Session.Click and Hit use
            // Camera.main.
            GameObject camera = Make("Main Camera", null, false, typeof(UnityEngine.Camera));
            camera.tag = tag;
            // z of -10 puts the camera in front of the z 0 plane on which Session.Click converts
            // points.
            camera.transform.position = new Vector3(0, 0, -10);
            // Scripts are added after the Camera component; the Test scene passes none.
            foreach (System.Type script in scripts) camera.AddComponent(script);
            return camera;
        }
    }
}
