// The start, playing the engine's part: builds in code the scene the engine would load, with the
// prefabs the scripts instantiate, on the engine stand-in in stubs/UnityEngine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Scene
    {
        /// <summary>
        /// One count for the tank models, track materials and sprites built for the player, shop
        /// and add-player popup, so those lists stay the same length.
        /// </summary>
        private const int Tanks = 6;
        /// <summary>
        /// Set at the start of Load, before any builder calls Prefab. Its root is never activated,
        /// so prefab templates stay inactive and their scripts never wake.
        /// </summary>
        private static Transform prefabs;

        /// <summary>Unloads what was there, builds the scene and wakes it in the order the scripts need.</summary>
        public static void Load(string rankUrl)
        {
            Engine.Reset();
            Assembly.Load("SDKControl");
            prefabs = Root("Prefabs").transform;

            // Every root is created inactive, so its components get their fields set before any
            // script wakes; the activation order at the end of Load wakes them.
            var userData = Root("UserData").AddComponent<UserData>();
            var configList = Root("ConfigList").AddComponent<ConfigList>();
            // Configs are read from CSV and filled in before anything is activated.
            configList.cardConfig = LoadConfig<CardConfig>();
            configList.BoxInfoConfig = LoadConfig<BoxInfoConfig>();
            configList.TankeConfig = LoadConfig<TankeConfig>();
            var adTool = Root("ShowAdTool").AddComponent<ShowAdTool>();
            var audio = Root("AudioManager");
            audio.AddComponent<AudioManager>().audioArray = new[] { Clip("Obstacle"), Clip("Success"), Clip("Sui") };
            for (int i = 0; i < 4; i++)
            {
                audio.AddComponent<AudioSource>();
            }
            var net = Root("Net").AddComponent<Net>();
            // Either the --rank setting or the local rank server's URL, as passed from Program.
            net.url = rankUrl;

            var player = BuildPlayer();
            var pagodaParent = Root("PagodaParent").AddComponent<PagodaParent>();
            pagodaParent.point = Child(pagodaParent.transform, "point").transform;
            // A single tower type, id 0, whose pieces come from the two block prefabs.
            pagodaParent.PagodaObj = new List<PagodaType> { new PagodaType { id = 0, Obj = new List<GameObject> { Block("Block0"), Block("Block1") } } };
            var roadParent = Root("RoadParent").AddComponent<RoadParent>();
            // One item prefab is shared by both road prefabs.
            GameObject item = ItemPrefab();
            // Road0 has two towers and Road1 has three; see RoadPrefab for where their points
            // land.
            roadParent.roadPerfadList = new List<GameObject> { RoadPrefab("Road0", 2, item), RoadPrefab("Road1", 3, item) };
            roadParent.obstacleObj = new List<GameObject> { RingPrefab() };

            var ui = Root("UI").AddComponent<UI>();
            var mainDlg = BuildMainDlg(configList.TankeConfig);
            var runIngDlg = BuildRunIngDlg();
            var shopDlg = BuildShopDlg();
            // The order in this list is the order in which Game.Screen names open dialogs.
            ui.DlgList = new List<GameObject> { mainDlg, BuildResultDlg(), runIngDlg.gameObject, BuildReviveDlg(), shopDlg, BuildSetDlg(shopDlg) };
            // ShootingDlg is not in DlgList, so the screen's dialog line never lists it.
            ui.ShootingDlg = Root("ShootingDlg");
            ui.ShootingDlg.AddComponent<ShootingDlg>();
            ui.showNewInfo = Popup<ShowNewInfo>("ShowNewInfo");
            ui.notEnoughTiShi = Root("NotEnoughTiShi");
            Button(ui.notEnoughTiShi.transform, "ExitBtn", ui.notEnoughTiShi.AddComponent<NotEnoughTiShi>());
            ui.ShowAddPlayer = Popup<ShowAddPlayer>("ShowAddPlayer");
            ui.ShowAddPlayer.GetComponent<ShowAddPlayer>().showTanke = Enumerable.Range(0, Tanks).Select(i => new Sprite { name = "tank" + i }).ToList();

            var fps = Root("ShowFPS").AddComponent<ShowFPS>();
            var diamonds = Root("Diamonds").AddComponent<Diamonds>();
            diamonds.DiamondsNum = Child(diamonds.transform, "DiamondsNum").AddComponent<Text>();
            diamonds.DiamondsNum.gameObject.AddComponent<TextSpacing>()._textSpacing = 5;
            var fish = Root("Yu").AddComponent<Yu>();
            fish.distance = 2;
            var fade = Root("test");
            fade.AddComponent<Renderer>().material = new Material { name = "fade" };
            fade.AddComponent<test>();
            var shake = Root("mobileShake").AddComponent<mobileShake>();

            // ToArray is needed because FillUnset can create child objects, which adds to
            // Engine.Objects while the loop runs. Prefab templates are included, so their scripts
            // get filled too.
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    FillUnset(mb);
                }
            }
            // Objects are switched on one at a time in this order. Roots left out stay inactive:
            // Prefabs, MainDlg and the dialogs other than RunIngDlg, ShootingDlg, NotEnoughTiShi
            // and the two popups. audio and fade are GameObjects, so their transforms are listed
            // because the array holds components.
            var order = new Component[] { userData, configList, adTool, audio.transform, net, player, pagodaParent, roadParent, runIngDlg, ui, fps, diamonds, fish, fade.transform, shake };
            foreach (Component c in order)
            {
                // Children made with Child keep their own active flag and only become active in
                // the hierarchy now.
                c.gameObject.SetActive(true);
            }
        }

        private static T LoadConfig<T>() where T : AbstractConfig, new()
        {
            // Looks for Config/<type name>.csv next to the program, for example
            // Config/CardConfig.csv; a missing file throws here.
            string path = Path.Combine(AppContext.BaseDirectory, "Config", typeof(T).Name + ".csv");
            // The first line is skipped as a header and blank lines are dropped. Fields are split
            // on every comma with no quoting, so "1,Tank,100" becomes three fields and a comma
            // inside a field splits it.
            var rows = File.ReadAllLines(path).Skip(1).Where(l => l.Trim().Length > 0).Select(l => l.Split(',').ToList()).ToList();
            var config = new T { name = typeof(T).Name };
            config.resetData(rows);
            // OnEnable is called by hand after resetData, so it sees the rows already loaded.
            config.OnEnable();
            return config;
        }

        /// <summary>
        /// Inactive from the start, so nothing on it wakes until Load switches it on.
        /// </summary>
        private static GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        private static GameObject Child(Transform parent, string name, Vector3 position = default, bool active = true)
        {
            var go = new GameObject(name);
            // With false, the child keeps its local values instead of keeping its world position.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            // The flag is the object's own, so under an inactive root the child still stays
            // inactive in the hierarchy.
            go.SetActive(active);
            return go;
        }

        private static Text Label(Transform parent, string name, string text, bool active = true)
        {
            var label = Child(parent, name, default, active).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A button whose click calls onBtnLisenter(button) of the handler, as set in the scene.</summary>
        private static GameObject Button(Transform parent, string name, Component handler, bool active = true)
        {
            var button = Child(parent, name, default, active).AddComponent<Button>();
            button.onClick.AddPersistentCall(handler, "onBtnLisenter", button);
            return button.gameObject;
        }

        private static AudioClip Clip(string name) => new AudioClip { name = name };

        /// <summary>
        /// Templates are parented under the inactive Prefabs root.
        /// </summary>
        private static GameObject Prefab(string name) => Child(prefabs, name);

        private static Collider Box(GameObject go, int layer, Vector3 size)
        {
            // The layer is set before the collider is added, so the collider's object already
            // carries it.
            go.layer = layer;
            var box = go.AddComponent<Collider>();
            box.size = size;
            return box;
        }

        private static Player BuildPlayer()
        {
            var player = Root("Player").AddComponent<Player>();
            // The cube sits 0.192 above the player's origin; the tank models tank0 to tank5 hang
            // under it.
            var cube = Child(player.transform, "playerCube", new Vector3(0, 0.192f, 0));
            player.playerCube = cube;
            player.playerCubeAnim = cube.AddComponent<Animation>();
            player.showTanKe = Enumerable.Range(0, Tanks).Select(i => Child(cube.transform, "tank" + i)).ToList();
            player.tankeMaterialList = Enumerable.Range(0, Tanks).Select(i => new Material { name = "track" + i }).ToList();
            // Shots leave from 0.25 above the player's origin.
            var bulletAdmin = Child(player.transform, "BulletAdmin", new Vector3(0, 0.25f, 0)).AddComponent<BulletAdmin>();
            var bullet = Prefab("Bullet");
            // The bullet's collider is on layer 0 with a 0.2 cube.
            Box(bullet, 0, new Vector3(0.2f, 0.2f, 0.2f));
            var shot = bullet.AddComponent<AudioSource>();
            shot.clip = Clip("Shot");
            bullet.AddComponent<Bullet>().shootingAud = shot;
            bulletAdmin.bulletPrefab = bullet;
            return player;
        }

        private static GameObject Block(string name)
        {
            var block = Prefab(name);
            // Each block is a 1 by 0.5 by 1 box on the Pagoda layer.
            Box(block, Layer.Pagoda, new Vector3(1, 0.5f, 1));
            block.AddComponent<Pagoda>();
            return block;
        }

        /// <summary>A cage (itemType 0) or crate (1) that sits on top of its tower; its boxes meet the line of fire once the blocks are gone.</summary>
        private static GameObject ItemPrefab()
        {
            var go = Prefab("Item");
            var item = go.AddComponent<Item>();
            item.diamonds = Child(item.transform, "diamonds", new Vector3(0, 0.25f, 0));
            // The diamonds and box children share the same position and size and differ only in
            // layer.
            Box(item.diamonds, Layer.Diamonds, new Vector3(0.8f, 0.3f, 0.8f));
            item.box = Child(item.transform, "box", new Vector3(0, 0.25f, 0));
            Box(item.box, Layer.Box, new Vector3(0.8f, 0.3f, 0.8f));
            item.longziAnin = Child(item.transform, "longzi").AddComponent<Animation>();
            item.diamondsZhaKaiAnim = Child(item.transform, "diamondsZhaKai").AddComponent<Animation>();
            item.maoAmin = Child(item.transform, "mao").AddComponent<Animation>();
            return go;
        }

        /// <summary>Towers every 8 units along x at z 0; the tank fires from 9.78 in front of each, backing out through a corner between.</summary>
        private static GameObject RoadPrefab(string name, int towers, GameObject item)
        {
            var go = Prefab(name);
            var road = go.AddComponent<Road>();
            road.itemObj = item;
            road.routePoint = new List<Transform> { Child(road.transform, "route0", new Vector3(0, 0, -9.78f)).transform };
            road.pagodaPoint = new List<GameObject> { Child(road.transform, "pagoda0") };
            // For 3 towers: route0 (0,0,-9.78), pagoda0 (0,0,0); corner1 (4,0,-12), route1
            // (8,0,-9.78), pagoda1 (8,0,0); corner2 (12,0,-12), route2 (16,0,-9.78), pagoda2
            // (16,0,0). routePoint ends with 2·towers−1 entries and pagodaPoint with towers.
            for (int i = 1; i < towers; i++)
            {
                road.routePoint.Add(Child(road.transform, "corner" + i, new Vector3(8 * i - 4, 0, -12)).transform);
                road.routePoint.Add(Child(road.transform, "route" + i, new Vector3(8 * i, 0, -9.78f)).transform);
                road.pagodaPoint.Add(Child(road.transform, "pagoda" + i, new Vector3(8 * i, 0, 0)));
            }
            return go;
        }

        /// <summary>A ring whose bar stands 1.2 from the tower's axis; turned 90 degrees it crosses the line of fire.</summary>
        private static GameObject RingPrefab()
        {
            var go = Prefab("Ring");
            var ring = go.AddComponent<Obstacle>();
            ring.moveHuan = Child(ring.transform, "huan").transform;
            // The bar sits 1.2 along the ring's local x and is the only part with a collider, on
            // the Obstacle layer.
            Box(Child(ring.moveHuan, "bar", new Vector3(1.2f, 0, 0)), Layer.Obstacle, new Vector3(0.6f, 0.6f, 0.6f));
            return go;
        }

        private static GameObject BuildMainDlg(TankeConfig tankeConfig)
        {
            var main = Root("MainDlg").AddComponent<MainDlg>();
            main._tankeConfig = tankeConfig;
            main.logoAnim = Child(main.transform, "logo").AddComponent<Animation>();
            // The logo image starts inactive.
            main.logoImage = Label(main.logoAnim.transform, "logoImage", "LOGO", false).gameObject;
            // btn_Start starts inactive, while StartBtn below is active and also carries
            // OnButtonPressed.
            main.btn_Start = Button(main.transform, "btn_Start", main, false);
            Button(main.transform, "StartBtn", main).AddComponent<OnButtonPressed>();
            foreach (string name in new[] { "SetUpBtn", "ShopBtn", "btn_Shop", "btn_Set" })
            {
                Button(main.transform, name, main);
            }
            main.SetUpInfo = Child(main.transform, "SetUpInfo");
            foreach (string name in new[] { "musicBtn", "soundBtn", "vibrateBtn" })
            {
                Button(main.SetUpInfo.transform, name, main);
            }
            main.musicOff = Label(main.SetUpInfo.transform, "musicOff", "音乐关").gameObject;
            main.soundOff = Label(main.SetUpInfo.transform, "soundOff", "音效关").gameObject;
            main.vibrateOff = Label(main.SetUpInfo.transform, "vibrateOff", "震动关").gameObject;
            main.buttonTiShi = Label(main.transform, "buttonTiShi", "!").gameObject;
            // Five groups, group0 to group4, of which only group4 starts active.
            main.objList = Enumerable.Range(0, 5).Select(i => Child(main.transform, "group" + i, default, i == 4)).ToList();
            return main.gameObject;
        }

        private static RunIngDlg BuildRunIngDlg()
        {
            var run = Root("RunIngDlg").AddComponent<RunIngDlg>();
            run.baseNumObj = Child(run.transform, "bases").transform;
            // Labels base1 to base4 read 塔1 to 塔4.
            run.baseNum = Enumerable.Range(1, 4).Select(i => Label(run.baseNumObj, "base" + i, "塔" + i).gameObject).ToList();
            // Each OK mark is a child of the base label at the same index, so OK[i] shows only
            // while baseNum[i] is active.
            run.OK = Enumerable.Range(1, 4).Select(i => Label(run.baseNum[i - 1].transform, "ok", "✓").gameObject).ToList();
            return run;
        }

        private static GameObject BuildResultDlg()
        {
            var result = Root("ResultDlg").AddComponent<ResultDlg>();
            result.nextCardBtn = Button(result.transform, "NextCardBtn", result);
            result.RestartBtn = Button(result.transform, "RestartBtn", result);
            Button(result.transform, "MainBtn", result);
            Button(result.transform, "RankingBtn", result);
            result.yanHua = Label(result.transform, "yanHua", "烟花").gameObject;
            return result.gameObject;
        }

        private static GameObject BuildReviveDlg()
        {
            var revive = Root("ReviveDlg").AddComponent<ReviveDlg>();
            revive.backBtn = Button(revive.transform, "BackBtn", revive);
            Button(revive.transform, "VideoBtn", revive);
            return revive.gameObject;
        }

        private static GameObject BuildShopDlg()
        {
            var shop = Root("ShopDlg").AddComponent<ShopDlg>();
            shop.TanKeImg = Enumerable.Range(0, Tanks).Select(i => new Sprite { name = "tank" + i }).ToList();
            shop.showPlayer = Child(shop.transform, "showPlayer");
            shop.showTanke = Enumerable.Range(0, Tanks).Select(i => Label(shop.showPlayer.transform, "showTanke" + i, "坦克模型" + i).gameObject).ToList();
            // The purchase prompt starts hidden; its BuyBtn and ExitBtn share names with other
            // buttons, so clicking them needs the tiShi/ prefix.
            shop.tiShi = Child(shop.transform, "tiShi", default, false);
            shop.Num = Label(shop.tiShi.transform, "Num", "");
            Button(shop.tiShi.transform, "BuyBtn", shop);
            Button(shop.tiShi.transform, "ExitBtn", shop);
            shop.adBtnObj = Button(shop.transform, "AdBtn", shop);
            Button(shop.transform, "BackBtn", shop);

            var go = Prefab("PlayerItem");
            var item = go.AddComponent<PlayerItem>();
            // In each shop item, the selected mark and the choose button start hidden and only the
            // buy button is active.
            item.okBtn = Label(item.transform, "okBtn", "已选", false).gameObject;
            item.choiceBtn = Button(item.transform, "ChoiceBtn", item, false);
            item.butBtn = Button(item.transform, "BuyBtn", item);
            shop.playerItemObj = go;
            return shop.gameObject;
        }

        /// <summary>The settings dialog: its back button is wired to the shop's back handler, which opens the menu.</summary>
        private static GameObject BuildSetDlg(GameObject shopDlg)
        {
            var set = Root("SetDlg");
            Button(set.transform, "BackBtn", shopDlg.GetComponent<ShopDlg>());
            return set;
        }

        private static GameObject Popup<T>(string name) where T : MonoBehaviour
        {
            var popup = Root(name);
            // The popup's OkBtn calls the popup's own script.
            Button(popup.transform, "OkBtn", popup.AddComponent<T>());
            return popup;
        }

        /// <summary>
        /// As the engine gives a loaded scene: an unset serialized list is empty, a [Serializable] class a new
        /// one, an unset object the child named after the field,
        /// or else a blank placeholder there holding its component type.
        /// </summary>
        private static void FillUnset(MonoBehaviour mb)
        {
            foreach (FieldInfo f in Engine.SerializedFields(mb.GetType()))
            {
                Type t = f.FieldType;
                // Fields that already hold a value are kept, and strings stay null.
                if (f.GetValue(mb) != null || t == typeof(string))
                {
                    continue;
                }
                object value = null;
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    // Reuses a child named after the field if one exists, so a child built earlier
                    // wins over a new placeholder.
                    GameObject holder = mb.transform.Find(f.Name)?.gameObject ?? Child(mb.transform, f.Name);
                    // A GameObject field gets the holder itself. A component field gets the first
                    // matching component there, or a new one: an unset Text title becomes a child
                    // "title" with a Text.
                    value = t == typeof(GameObject) ? holder : holder.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType) ?? holder.AddComponent(t);
                }
                else if (t.IsArray)
                {
                    // Arrays become empty arrays of their element type.
                    value = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (typeof(IList).IsAssignableFrom(t) || (!typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0))
                {
                    // Lists and non-generic [Serializable] classes become new instances.
                    value = Activator.CreateInstance(t);
                }
                else if (!typeof(ScriptableObject).IsAssignableFrom(t) && typeof(UnityEngine.Object).IsAssignableFrom(t))
                {
                    // Other engine objects, such as a Material, are created and named after the
                    // field. ScriptableObject fields and any other type stay null.
                    value = Activator.CreateInstance(t);
                    ((UnityEngine.Object)value).name = f.Name;
                }
                f.SetValue(mb, value);
            }
        }
    }
}
