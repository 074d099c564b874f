// The assets and prefabs that the editor's files would hold, built in code. Prefabs sit under an
// inactive root kept across scene loads, as the engine keeps loaded prefabs out of the scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Everything is built in the constructor, in dependency order: a TowerData listed as a next
    /// tower must exist before the Data call that lists it, and the tower and enemy fields must be
    /// set before any Level call reads them.
    /// </summary>
    public class Assets
    {
        /// <summary>
        /// Root of the prefabs built here; the constructor's Make calls parent to it or to its
        /// descendants, so it must be created first.
        /// </summary>
        public readonly GameObject prefabs;
        public readonly Tile tile = ScriptableObject.CreateInstance<Tile>();
        public TowerData core, ground, point, group, rayGroup, multiple, buff, deBuff, wall, advanced, enemy;
        public readonly List<LevelConfig> levels = new List<LevelConfig>();
        public readonly Route route = ScriptableObject.CreateInstance<Route>();
        public GameObject tipsPanel, marker;
        public LevelSelectButton levelButton;
        /// <summary>
        /// These two sprites go to the Pause button in the Main scene as its run and puse sprites.
        /// </summary>
        public readonly Sprite run = new Sprite { name = "run" }, pause = new Sprite { name = "puse" };

        public Assets()
        {
            prefabs = new GameObject("Prefabs");
            // The root is turned off before anything is added under it, so each child is inactive
            // in the hierarchy and its scripts get no Awake while they sit here as prefabs.
            prefabs.SetActive(false);
            // The root is kept across scene loads; without this, the next scene load would destroy
            // the root and every prefab under it.
            UnityEngine.Object.DontDestroyOnLoad(prefabs);

            // One bullet prefab is shared: it is passed to the Point, Multiple and Core tower
            // prefabs and is also set on the enemy.
            BulletItem bullet = Make("Bullet", prefabs, false, typeof(Rigidbody2D), typeof(BulletItem)).GetComponent<BulletItem>();
            bullet.speed = 4;
            var groupBullet = Make("GroupBullet", prefabs, false, typeof(Rigidbody2D), typeof(GroupBulletItem)).GetComponent<GroupBulletItem>();
            groupBullet.speed = 4;
            groupBullet.range = 1.5f;
            // Boom is its own object under the prefab root, not a child of GroupBullet; the group
            // bullet only holds a reference to it.
            groupBullet.boomObj = Make("Boom", prefabs, false, typeof(BoomS));
            var rayBullet = Make("RayBullet", prefabs, false, typeof(Rigidbody2D), typeof(RayGroupBulletItem)).GetComponent<RayGroupBulletItem>();
            rayBullet.speed = 5;
            rayBullet.range = 0.5f;
            rayBullet.lifeTime = 1.5f;
            // The ray bullet has no child objects, so its attack point is its own transform.
            rayBullet.atkPoint = rayBullet.transform;

            // Data's numbers are coin, life, def, atk, atkSpeed, range and recovery. This tower
            // costs 10 coin and has 60 life, 0 def, 8 atk, 0.5 atkSpeed, range 3 and no recovery.
            point = Data("尖塔", TowerPrefab<tower.Point>("Point", bullet), 10, 60, 0, 8, 0.5f, 3, 0);
            group = Data("群攻塔", TowerPrefab<tower.Group>("Group", groupBullet), 15, 60, 0, 6, 1, 3, 0);
            rayGroup = Data("射线塔", TowerPrefab<tower.RayGroup>("RayGroup", rayBullet), 15, 60, 0, 6, 1, 4, 0);
            multiple = Data("多重塔", TowerPrefab<tower.Multiple>("Multiple", bullet), 20, 60, 0, 5, 0.5f, 3, 0);
            // Data has no parameter for atkCount, so it is set after the call.
            multiple.atkCount = 2;
            // The buff and debuff towers pass no bullet and share the BuffTower tag. Each has one
            // nonzero percentage, here atkPer 0.5, and the other percentages are set to 0
            // explicitly.
            buff = Data("增益塔", TowerPrefab<tower.BuffTower>("Buff", null, "BuffTower"), 15, 40, 0, 0, 0, 3, 0);
            buff.atkPer = 0.5f;
            buff.defPer = buff.moveSpeedPer = buff.atkSpeedPer = 0;
            deBuff = Data("减速塔", TowerPrefab<tower.DeBuffTower>("DeBuff", null, "BuffTower"), 15, 40, 0, 0, 0, 3, 0);
            // moveSpeedPer -0.5 is the debuff's only nonzero percentage.
            deBuff.moveSpeedPer = -0.5f;
            deBuff.defPer = deBuff.atkPer = deBuff.atkSpeedPer = 0;
            // Wall uses the base Tower component and the WallTower tag. For 8 coin it gets 200
            // life and 3 def, with no attack stats.
            wall = Data("城墙", TowerPrefab<Tower>("Wall", null, "WallTower"), 8, 200, 3, 0, 0, 0, 0);
            // Advanced has no prefab and zero stats; its only content is multiple and buff as next
            // towers.
            advanced = Data("进阶", null, 0, 0, 0, 0, 0, 0, 0, multiple, buff);
            // Ground is built after every tower it lists. NextTower.AddRange copies the references
            // held at the call, so a field that was still null here would be stored as null and
            // would not pick up the later object.
            ground = Data("地基", TowerPrefab<tower.Base>("Base", null), 5, 50, 0, 0, 0, 0, 0,
                point, group, rayGroup, wall, deBuff, advanced);
            // Core costs 0 coin and has the only nonzero recovery, 1. The Main scene hands it to
            // TowerManager as corePrefab.
            core = Data("核心", TowerPrefab<CoreTower>("Core", bullet), 0, 100, 1, 10, 0.5f, 3, 1);

            // Make only adds components, so the Enemy fields below are pointed by hand at the
            // sibling components added here.
            GameObject enemyObject = Make("Enemy", prefabs, false, typeof(Enemy), typeof(Seeker), typeof(AILerp), typeof(AIDestinationSetter), typeof(Rigidbody2D));
            Enemy mob = enemyObject.GetComponent<Enemy>();
            mob.seeker = enemyObject.GetComponent<Seeker>();
            mob.aILerp = enemyObject.GetComponent<AILerp>();
            mob.aIDestinationSetter = enemyObject.GetComponent<AIDestinationSetter>();
            mob._rigidbody2D = enemyObject.GetComponent<Rigidbody2D>();
            mob.bullet = bullet;
            HealthBar(enemyObject);
            // The enemy has stats like a tower: 10 life, 4 atk, atkSpeed 1 and range 1.2.
            // moveSpeed is set afterwards because Data has no parameter for it.
            enemy = Data("小怪", enemyObject, 0, 10, 0, 4, 1, 1.2f, 0);
            enemy.moveSpeed = 1;

            GameObject map = Make("Map", prefabs, false, typeof(Tilemap));
            // Three cells, (2,2), (-3,1) and (1,-3), use the one shared tile asset, and all three
            // levels get this same Map prefab.
            foreach (var cell in new[] { new Vector3Int(2, 2, 0), new Vector3Int(-3, 1, 0), new Vector3Int(1, -3, 0) })
                map.GetComponent<Tilemap>().SetTile(cell, tile);

            // Level's numbers are id, grade, tower maximum, enemy count and rounds. Level 1 has
            // grade 40, at most 5 towers, 2 enemies and 2 rounds.
            levels.Add(Level(1, "初试", 40, 5, 2, 2, map));
            levels.Add(Level(2, "坚守", 60, 6, 3, 3, map));
            levels.Add(Level(3, "终局", 80, 8, 3, 5, map));

            tipsPanel = Make("TipsPanel", prefabs, true, typeof(TipsPanel), typeof(UIClickDis));
            // The tips panel's content label starts empty.
            tipsPanel.GetComponent<TipsPanel>().content = Label("Content", tipsPanel, "");

            levelButton = Make("LevelButton", prefabs, true, typeof(Text), typeof(LevelSelectButton)).GetComponent<LevelSelectButton>();
            // LevelButton is a Text whose TextButton component calls LoadScene on its own
            // LevelSelectButton.
            TextButton(levelButton.gameObject, levelButton, "LoadScene");

            UpTextButton upButton = Make("UpButton", prefabs, true, typeof(Text), typeof(UpTextButton)).GetComponent<UpTextButton>();
            // text points at the button's own Text component.
            upButton.text = upButton.GetComponent<Text>();
            TextButton(upButton.gameObject, upButton, "Up");
            GameObject backButton = Make("BackButton", prefabs, true, typeof(Text), typeof(TowerAction));
            backButton.GetComponent<Text>().text = "返回核心";
            // BackButton's Back call goes to a TowerAction on the same object, which is separate
            // from the ActionBox's TowerAction.
            TextButton(backButton, backButton.GetComponent<TowerAction>(), "Back");

            GameObject corePage = Make("CorePage", prefabs, true, typeof(CorePage));
            // upText and buildText are both labels and buttons: their text starts empty, and a
            // click calls UpCore or SetBuild on the page.
            corePage.GetComponent<CorePage>().upText = Button("UpCore", corePage, "", corePage.GetComponent<CorePage>(), "UpCore");
            corePage.GetComponent<CorePage>().buildText = Button("Build", corePage, "", corePage.GetComponent<CorePage>(), "SetBuild");

            GameObject actionBox = Make("ActionBox", prefabs, true, typeof(TowerAction));
            TowerAction action = actionBox.GetComponent<TowerAction>();
            // Of the four buttons, only Up and Repair keep their labels in TowerAction fields;
            // Remove and Back are reached only through their click entries.
            action.text = Button("Up", actionBox, "升级", action, "Up");
            Button("Remove", actionBox, "拆除", action, "Remove");
            Button("Back", actionBox, "返回", action, "Back");
            action.repairText = Button("Repair", actionBox, "", action, "Repair");

            GameObject upBox = Make("UpBox", prefabs, true, typeof(UpBox));
            upBox.GetComponent<UpBox>().upTextButton = upButton;
            upBox.GetComponent<UpBox>().backCoreButton = backButton;
            // rect is a non-public instance field, so it is set by reflection to the box's own
            // transform, which is a RectTransform because ui is true. If UpBox has no field of
            // that name, GetField returns null and SetValue throws.
            typeof(UpBox).GetField("rect", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(upBox.GetComponent<UpBox>(), upBox.transform);

            // The route asset carries the three page prefabs, and the Main scene hands it to
            // UIManager.
            route.CorePage = corePage;
            route.ActionBox = actionBox;
            route.UpBox = upBox;

            // Marker is an empty non-UI prefab that the Test scene's ClickTest receives as
            // gameObjectTile.
            marker = Make("Marker", prefabs, false);
        }

        // A new object under parent, with its components added once it is placed, so that a prefab
        // never wakes.
        public static GameObject Make(string name, GameObject parent, bool ui, params Type[] components)
        {
            // UI objects get a RectTransform in place of a plain Transform from the start.
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            // A null parent leaves the object at the scene root, which the Scenes builders use for
            // their top-level objects.
            if (parent) go.transform.SetParent(parent.transform);
            // Components are added in the given order, so a later GetComponent for a base type
            // returns the first match.
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        public static Text Label(string name, GameObject parent, string text)
        {
            Text label = Make(name, parent, true, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        // A text whose click entry calls target.method, as the editor binds a button.
        public static Text Button(string name, GameObject parent, string text, UnityEngine.Object target, string method, string argument = null)
        {
            Text label = Label(name, parent, text);
            var entry = new EventTrigger.Entry();
            // A null argument registers a listener with no argument; in the Scenes builders, only
            // the Index scene's Test button passes one.
            entry.callback.AddPersistentListener(target, method, argument);
            // The EventTrigger goes on the label's own object, and Session.Hit requires an
            // EventTrigger or a Toggle before an object can be tapped.
            label.gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
            return label;
        }

        /// <summary>
        /// Unlike Button, this adds no label and no EventTrigger: the entry goes into the
        /// TextButton component's events. Session.Tap needs an EventTrigger or a Toggle, so it
        /// cannot reach these objects.
        /// </summary>
        static void TextButton(GameObject go, UnityEngine.Object target, string method)
        {
            var entry = new EventTrigger.Entry();
            entry.callback.AddPersistentListener(target, method);
            go.AddComponent<TextButton>().events.Add(entry);
        }

        GameObject TowerPrefab<T>(string name, BulletItem bullet, string tag = "Untagged") where T : Tower
        {
            GameObject go = Make(name, prefabs, false, typeof(T));
            // The tag defaults to Untagged; the Buff, DeBuff and Wall prefabs pass their own.
            go.tag = tag;
            T built = go.GetComponent<T>();
            // Each tower gets an empty Range child as rangeImage, plus a Life health bar child.
            built.rangeImage = Make("Range", go, false);
            HealthBar(go);
            // The bullet is stored only when the component is a CoreTower or a tower.Point,
            // subclasses of either included.
            if (built is CoreTower coreTower) coreTower.bullet = bullet;
            if (built is tower.Point pointTower) pointTower.bullet = bullet;
            return go;
        }

        static void HealthBar(GameObject owner)
        {
            GameObject bar = Make("Life", owner, true, typeof(Scrollbar), typeof(Life));
            // The Life child is a UI object, and its scrollbar field points at the Scrollbar
            // beside it.
            bar.GetComponent<Life>().scrollbar = bar.GetComponent<Scrollbar>();
        }

        static TowerData Data(string title, GameObject prefab, float coin, float life, float def, float atk, float atkSpeed, float range, float recovery, params TowerData[] next)
        {
            TowerData data = ScriptableObject.CreateInstance<TowerData>();
            data.name = title;
            data.title = title;
            // info is the title followed by 的说明, so 尖塔 gives 尖塔的说明.
            data.info = title + "的说明";
            data.gameObject = prefab;
            data.coin = coin;
            data.lifeMax = life;
            data.def = def;
            data.atk = atk;
            data.atkSpeed = atkSpeed;
            data.atkRange = range;
            data.recovery = recovery;
            // An empty next list adds nothing.
            data.NextTower.AddRange(next);
            return data;
        }

        LevelConfig Level(int id, string title, int grade, int towerMax, int enemyCount, int rounds, GameObject map)
        {
            LevelConfig level = ScriptableObject.CreateInstance<LevelConfig>();
            level.id = id;
            level.title = title;
            level.grade = grade;
            level.map = map;
            // Every level offers the same nine TowerData: ground and everything it leads to,
            // including multiple and buff through advanced, but not core or enemy.
            level.towers.AddRange(new[] { ground, point, group, rayGroup, multiple, buff, deBuff, wall, advanced });
            level.enemys.Add(enemy);
            // Levels start with no towers, and towerMax caps the count.
            level.towerCountDefault = 0;
            level.towerCountMax = towerMax;
            level.enemyCount = enemyCount;
            level.roundCount = rounds;
            return level;
        }
    }
}
