/*
 * Drives the game through the Tests.Play helpers the way a player would, one test per job. Each
 * test sends text commands such as "click", "hold space", "touch", "tilt" and "frames" to a Game
 * and reads back the screen text they return. Assertions check that text (dialog lists, "path:
 * label" lines, "sound" and "vibrate" notes) alongside state read straight from the game's
 * singletons and from saved GameData. Most tests begin with NewGame or ToRun, some with a callback
 * that presets saved values, then step frames with Until until a condition holds before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>One test a job of JOBS.md, driven through the host as a player drives it.</summary>
    public class JobTests
    {
        /// <summary>
        /// Indexes the dialog list by the enum's integer value, so it is right only while DlgList
        /// keeps the order of DlgId.
        /// </summary>
        private static bool Shown(DlgId id) => UI._instance.DlgList[(int)id].activeSelf;

        [Fact]
        public void J1_LaunchSeedsTheFirstRunAndBuildsTheLevelBehindTheMenu()
        {
            Game game = NewGame();
            // A first launch reads 90 diamonds, player 0 owned and selected, two card configs and
            // six tank configs; later tests build on the 90 as the opening balance.
            Assert.Equal(90, GameData.Instance.GetInt("diamonds"));
            Assert.True(GameData.Instance.GetBool("player0"));
            Assert.Equal(0, UserData._instance.nowPlayerID);
            Assert.Equal(2, ConfigList.Instance.cardConfig._CardInfo.Count);
            Assert.Equal(6, ConfigList.Instance.TankeConfig._TankeInfo.Count);
            Assert.True(UI._instance.showLogoAnim);
            string screen = game.Screen();
            Assert.Contains("dialogs: MainDlg\n", screen);
            Assert.Contains("MainDlg/buttonTiShi: !", screen);
            // The level already stands behind the menu: one road, five entries in PagodaParent's
            // objList, and the rise finished.
            Assert.Single(RoadParent._instance.roadList);
            Assert.Equal(5, PagodaParent._instance.objList.Count);
            Assert.True(PagodaParent._instance.pagodaUpOver);
        }

        [Fact]
        public void J1_TheHintHidesWhileTheNextTankIsTooDear()
        {
            // Setting 79 diamonds, one below the 80 that J10 shows as the price of shop item 1,
            // must keep the hint button off the screen.
            Game game = NewGame(g =>
            {
                g.SetBool("firstTime", true);
                g.SetInt("diamonds", 79);
            });
            Assert.DoesNotContain("buttonTiShi", game.Screen());
        }

        [Fact]
        public void J2_SettingsFlipSaveAndSilence()
        {
            Game game = NewGame();
            game.Run("click SetUpBtn");
            Assert.True(Find("MainDlg/SetUpInfo").activeSelf);
            // Each settings button relabels itself with its off text; the second SetUpBtn click
            // closes the panel again.
            Assert.Contains("soundOff: 音效关", game.Run("click soundBtn"));
            game.Run("click vibrateBtn");
            Assert.Contains("musicOff: 音乐关", game.Run("click musicBtn"));
            game.Run("click SetUpBtn");
            Assert.False(Find("MainDlg/SetUpInfo").activeSelf);

            // After the restart all three flags read true while vibrate shows its off label, so
            // true here means silenced. Shots during a run, and a clip played directly, must then
            // add no sound or vibrate line.
            game = Restart();
            Assert.True(UserData._instance.soundBool && UserData._instance.vibrateBool && UserData._instance.musicBool);
            game.Run("click SetUpBtn");
            Assert.Contains("vibrateOff: 震动关", game.Screen());
            game.Run("click btn_Start");
            Until(() => Shown(DlgId.RunIngDlg));
            game.Run("hold space");
            Until(() => UserData._instance.nowScore > 1);
            Assert.DoesNotContain("sound Shot", game.Screen());
            Assert.DoesNotContain("vibrate", game.Screen());
            AudioManager.Instance.PlayAudioEffect("Obstacle");
            Assert.DoesNotContain("sound", game.Screen());
        }

        [Fact]
        public void J2_SetButtonOpensTheSettingsDialogAndBackReturns()
        {
            Game game = NewGame();
            game.Run("click btn_Set");
            Until(() => Shown(DlgId.SetDlg));
            Assert.Contains("dialogs: MainDlg\n", game.Run("click SetDlg/BackBtn"));
        }

        [Fact]
        public void J3_StartShowsTheRunWithItsLevelAndBases()
        {
            Game game = NewGame();
            // Right after the press the menu is still the only dialog; the run dialog shows only
            // after forty more frames, on level 1, with base 2 labelled, no base 3, and only base
            // 1 ticked.
            Assert.Contains("dialogs: MainDlg\n", game.Run("press StartBtn"));
            string screen = game.Run("frames 40");
            Assert.Contains("dialogs: RunIngDlg\n", screen);
            Assert.Contains("RunIngDlg/nowCard: 1\n", screen);
            Assert.Contains("bases/base2: 塔2", screen);
            Assert.DoesNotContain("base3", screen);
            Assert.Contains("bases/base1/ok: ✓", screen);
            Assert.DoesNotContain("base2/ok", screen);

            // The btn_Start click reaches the same run dialog within forty frames.
            game = NewGame();
            game.Run("click btn_Start");
            Assert.Contains("dialogs: RunIngDlg\n", game.Run("frames 40"));
        }

        [Fact]
        public void J4_HoldingSpaceShootsTheBottomBlocksUntilTheShotsRunOut()
        {
            Game game = ToRun();
            game.Run("hold space");
            // A score of 2 leaves three of the five blocks, so each point here came with one block
            // fewer: 5 - 2 = 3.
            Until(() => UserData._instance.nowScore == 2);
            Assert.Equal(3, PagodaParent._instance.objList.Count);
            Assert.Contains("RunIngDlg/nowScore: 2\n", game.Run("release space"));
            // While space is released the shot count must stay the same for sixty frames; holding
            // again runs it down to zero, and one frame later shooting is off.
            int left = BulletAdmin._instance.bulletNum;
            game.Run("frames 60");
            Assert.Equal(left, BulletAdmin._instance.bulletNum);
            game.Run("hold space");
            Until(() => BulletAdmin._instance.bulletNum == 0);
            game.Run("frames 1");
            Assert.False(BulletAdmin._instance.shooting);
        }

        [Fact]
        public void J4_OneTouchShootsAndTwoDoNot()
        {
            Game game = ToRun();
            Until(() => UserData._instance.obstacleUpOver);
            // Once the ring has risen, a two-finger touch must not start shooting, while a
            // one-finger touch does.
            game.Run("touch 2");
            Assert.False(BulletAdmin._instance.shooting);
            game.Run("touch 1");
            Assert.True(BulletAdmin._instance.shooting);
        }

        [Fact]
        public void J5_TheCageFreesACatAndTheTankDrivesOn()
        {
            Game game = ToRun();
            game.Run("hold space");
            // The first freed cat is saved as haveCatNum 1, at a score of 6.
            Until(() => UserData._instance.haveCatNum == 1);
            Assert.Equal(1, GameData.Instance.GetInt("haveCatNum"));
            Assert.Equal(6, UserData._instance.nowScore);
            int diamonds = UserData._instance.diamonds;
            // Diamonds either stay at 90 or rise by 4 to 19, and the test accepts both cases.
            Assert.True(diamonds == 90 || (diamonds >= 94 && diamonds <= 109));
            // Once the next tower has risen, the tank sits at x = 8 to three decimals, five blocks
            // stand again and base 2 is ticked.
            Until(() => PagodaParent._instance.nowPagodaNum == 1 && PagodaParent._instance.pagodaUpOver);
            Assert.Equal(8f, Player._instance.transform.position.x, 3);
            Assert.Equal(5, PagodaParent._instance.objList.Count);
            Assert.True(Find("base2/ok").activeSelf);
        }

        [Fact]
        public void J6_ClearingTheLastTowerWinsTheLevel()
        {
            Game game = ToRun();
            game.Run("hold space");
            // The fireworks in the result dialog mark the win; the saved nowCard becomes 1, and
            // the best score equals this run's score of at least 12.
            Until(() => Find("ResultDlg/yanHua").activeInHierarchy);
            string screen = game.Screen();
            Assert.Contains("ResultDlg/des: 完美过关", screen);
            Assert.Contains("sound Success", screen);
            Assert.Equal(1, GameData.Instance.GetInt("nowCard"));
            Assert.Equal(UserData._instance.nowScore, GameData.Instance.GetInt("maxScore"));
            Assert.True(UserData._instance.nowScore >= 12);
            game.Run("release space");
            // NextCardBtn opens the next level: the saved value reads 1 while the run dialog shows
            // 2, and base 3 is now labelled.
            screen = game.Run("click NextCardBtn");
            Assert.Contains("RunIngDlg/nowCard: 2\n", screen);
            Assert.Contains("bases/base3: 塔3", screen);
        }

        [Fact]
        public void J7_HittingTheRingKillsAndAVideoRevives()
        {
            // From saved level 1, holding space in this test ends with the ring hit.
            Game game = ToRun(g => g.SetInt("nowCard", 1));
            game.Run("hold space");
            Until(() => UserData._instance.die);
            int died = Time.frameCount;
            Assert.Contains("sound Obstacle", game.Screen());
            Until(() => Shown(DlgId.InSituReviveDlg));
            // Death and the revive dialog are 58 to 61 frames apart; the countdown reads 7 once
            // ReviveDlg's back button shows. VideoBtn then brings back the run dialog, logs a
            // video ad line, clears die and restores time scale 1.
            Assert.InRange(Time.frameCount - died, 58, 61);
            Until(() => Find("ReviveDlg/BackBtn").activeSelf);
            Assert.Equal("7", Find("ReviveDlg/countDownNum").GetComponent<Text>().text);
            string screen = game.Run("click VideoBtn");
            Assert.Contains("dialogs: RunIngDlg\n", screen);
            Assert.Contains("ad Video 2", screen);
            Assert.False(UserData._instance.die);
            Assert.Equal(1f, Time.timeScale);

            // Past the last configured level, the ring turns at the speed of its tower's level.
            for (int run = 0; run < 8; run++)
            {
                // J1 shows two card configs, so saved level 2 lies past them; each of the eight
                // runs compares the ring's speed with ObstacSpeed[0] of the config at
                // PagodaParent's cardIndex.
                ToRun(g => g.SetInt("nowCard", 2));
                Until(() => UserData._instance.obstacleUpOver);
                // The ring is taken as the first active object that has an Obstacle component.
                Obstacle ring = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Obstacle>()).First(o => o != null);
                Assert.Equal(ConfigList.Instance.cardConfig.GetInfo(PagodaParent._instance.cardIndex).ObstacSpeed[0], ring.rotateSpeed);
            }
        }

        [Fact]
        public void J7_TheReviveCountdownEndsInALoss()
        {
            Game game = ToRun(g => g.SetInt("nowCard", 1));
            game.Run("hold space");
            Until(() => Shown(DlgId.InSituReviveDlg));
            int shown = Time.frameCount;
            // The second argument here is 1000, more than the at most 662 frames the next
            // assertion allows.
            Until(() => Shown(DlgId.ResultDlg), 1000);
            // From the revive dialog to the result takes 11 * 60 ± 2, so 658 to 662 frames; a loss
            // leaves the saved level at 1.
            Assert.InRange(Time.frameCount - shown, 11 * 60 - 2, 11 * 60 + 2);
            Assert.Contains("ResultDlg/des: 闯关失败", game.Screen());
            Assert.Equal(1, GameData.Instance.GetInt("nowCard"));
        }

        [Fact]
        public void J8_RestartAndMainAfterALoss()
        {
            Game game = ToRun(g => g.SetInt("nowCard", 1));
            // Holds space until the revive back button is visible, releases, then clicks BackBtn
            // and expects the result dialog; it is run twice so that both Restart and Main start
            // from a loss.
            Action lose = () =>
            {
                game.Run("hold space");
                Until(() => Find("ReviveDlg/BackBtn").activeInHierarchy);
                game.Run("release space");
                Assert.Contains("dialogs: ResultDlg\n", game.Run("click BackBtn"));
            };
            lose();
            // Restart resets the score to 0, and once the tower has risen, nowPagodaNum is 0 with
            // five blocks.
            string screen = game.Run("click RestartBtn");
            Assert.Contains("dialogs: RunIngDlg\n", screen);
            Assert.Contains("RunIngDlg/nowScore: 0\n", screen);
            Until(() => PagodaParent._instance.pagodaUpOver);
            Assert.Equal(0, PagodaParent._instance.nowPagodaNum);
            Assert.Equal(5, PagodaParent._instance.objList.Count);
            lose();
            // Main returns to the menu with score 0 and no obstacles left on the first road.
            Assert.Contains("dialogs: MainDlg\n", game.Run("click MainBtn"));
            Assert.Equal(0, UserData._instance.nowScore);
            Assert.Empty(RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList);
        }

        [Fact]
        public void J9_AFullCatSliderGivesTheBoxDiamonds()
        {
            // Starting from two saved cats, the cat freed in this run brings up the box of 50
            // diamonds. They are credited on OkBtn, after which the cat count is 0 and nowBoxID is
            // 1, and the run goes on to the next tower.
            Game game = ToRun(g => g.SetInt("haveCatNum", 2));
            game.Run("hold space");
            Until(() => Find("ShowNewInfo/OkBtn").activeInHierarchy);
            Assert.Contains("ShowNewInfo/DiamondsText: 钻石X50", game.Screen());
            int before = GameData.Instance.GetInt("diamonds");
            game.Run("click ShowNewInfo/OkBtn");
            Until(() => !UI._instance.showNewInfo.activeSelf);
            Assert.Equal(before + 50, GameData.Instance.GetInt("diamonds"));
            Assert.Equal(0, UserData._instance.haveCatNum);
            Assert.Equal(1, UserData._instance.nowBoxID);
            Until(() => PagodaParent._instance.nowPagodaNum == 1);
        }

        [Fact]
        public void J10_TheShopSellsSelectsAndRewardsVideos()
        {
            Game game = NewGame();
            // The shop lists six items, and item 1 costs 80.
            string screen = game.Run("click ShopBtn");
            Assert.Contains("PlayerItem(Clone)#1/tankeName: 中型坦克", screen);
            Assert.Contains("PlayerItem(Clone)#1/num: 80", screen);
            Assert.Equal(6, Find("ShopDlg/content").transform.childCount);

            // Item 2 cannot be bought from the opening 90 diamonds; the not-enough notice closes
            // with its exit button.
            game.Run("click PlayerItem(Clone)#2/BuyBtn");
            Assert.Contains("NotEnoughTiShi", game.Run("click tiShi/BuyBtn"));
            Assert.DoesNotContain("NotEnoughTiShi", game.Run("click NotEnoughTiShi/ExitBtn"));

            // Buying item 1 leaves 90 - 80 = 10, selects tank 1, shows it on the player and brings
            // up the new-tank notice.
            game.Run("click PlayerItem(Clone)#1/BuyBtn");
            Assert.Contains("ShopDlg/tiShi/Num: 80", game.Screen());
            game.Run("click tiShi/BuyBtn");
            Assert.Equal(1, UserData._instance.nowPlayerID);
            Assert.Equal(10, GameData.Instance.GetInt("diamonds"));
            Assert.True(Player._instance.showTanKe[1].activeSelf);
            Until(() => Find("ShowAddPlayer/OkBtn").activeInHierarchy);
            Assert.DoesNotContain("ShowAddPlayer", game.Run("click ShowAddPlayer/OkBtn"));

            // ChoiceBtn on the owned item 0 switches the selection and the shown tank back to 0.
            game.Run("click PlayerItem(Clone)#0/ChoiceBtn");
            Assert.Equal(0, UserData._instance.nowPlayerID);
            Assert.True(Player._instance.showTanKe[0].activeSelf);

            // The ad reward shows 100 and adds it on OK: 10 + 100 = 110.
            game.Run("click AdBtn");
            Until(() => Find("ShowAddPlayer/OkBtn").activeInHierarchy);
            Assert.Contains("DiamondsText: 钻石X100", game.Screen());
            game.Run("click ShowAddPlayer/OkBtn");
            Until(() => !UI._instance.ShowAddPlayer.activeSelf);
            Assert.Equal(110, GameData.Instance.GetInt("diamonds"));
            Assert.Contains("dialogs: MainDlg\n", game.Run("click ShopDlg/BackBtn"));
        }

        [Fact]
        public void J11_SavedProgressIsEncryptedAndReadBack()
        {
            NewGame();
            GameData.Instance.SetString("name", "plain words");
            GameData.Instance.SetBool("flag", true);
            // The raw saved string must hide both the new value and existing key names. Decrypting
            // it with DES under the first eight characters of deviceUniqueIdentifier gives text
            // holding the name entry.
            string stored = PlayerPrefs.GetString("GameData");
            Assert.DoesNotContain("plain words", stored);
            Assert.DoesNotContain("diamonds", stored);
            Assert.Contains("2|#|name|#|plain words", StringEncryption.DecryptDES(stored, SystemInfo.deviceUniqueIdentifier.Substring(0, 8)));

            // Reloading prefs and then FreshGameData reads everything back; a key never written
            // reads as 0.
            PlayerPrefs.Reload();
            FreshGameData();
            Assert.Equal(90, GameData.Instance.GetInt("diamonds"));
            Assert.Equal("plain words", GameData.Instance.GetString("name", null));
            Assert.True(GameData.Instance.GetBool("flag"));
            Assert.Equal(0, GameData.Instance.GetInt("missing"));

            // After ClearData, only nowCard, written afterwards, survives the reload; diamonds
            // read 0 like any missing key, not the 90 of a first launch.
            GameData.Instance.ClearData();
            GameData.Instance.SetInt("nowCard", 1);
            PlayerPrefs.Reload();
            FreshGameData();
            Assert.Equal(0, GameData.Instance.GetInt("diamonds"));
            Assert.Null(GameData.Instance.GetString("name", null));
            Assert.Equal(1, GameData.Instance.GetInt("nowCard"));
        }

        [Fact]
        public void J12_RankLoginReachesTheStandInOrLogsItsError()
        {
            // Both console streams are captured, and the finally block restores them so a failed
            // assertion cannot leave later tests writing into these writers.
            TextWriter output = Console.Out, errors = Console.Error;
            var said = new StringWriter();
            var logged = new StringWriter();
            try
            {
                Console.SetOut(said);
                Console.SetError(logged);
                // With the RankServer running at the given URL, loading prints the login line to
                // standard output and writes nothing with 错误 or Exception to the error stream.
                using (var server = new RankServer.RankServer())
                {
                    NewGame(null, server.Url);
                }
                Assert.Contains("rank server: login -1, score 0, rank 1", said.ToString());
                Assert.DoesNotContain("错误", logged.ToString());
                Assert.DoesNotContain("Exception", logged.ToString());

                // Once that server is disposed, a plain NewGame logs 错误.., yet the main dialog
                // still shows.
                NewGame();
                Assert.Contains("错误..", logged.ToString());
                Assert.True(Shown(DlgId.MainDlg));
            }
            finally
            {
                Console.SetOut(output);
                Console.SetError(errors);
            }
        }

        [Fact]
        public void J13_EscapeExits()
        {
            Game game = NewGame();
            Assert.False(game.Quit);
            game.Run("escape");
            Assert.True(game.Quit);
        }

        [Fact]
        public void J14_SoundsPlayByClipName()
        {
            Game game = NewGame();
            game.Screen();
            // An unknown clip name adds nothing: only Obstacle and Sui are heard, and their clips
            // sit on the manager's AudioSources 1 and 3.
            AudioManager.Instance.PlayAudioEffect("Obstacle");
            AudioManager.Instance.PlayAudioEffect("NoSuchClip");
            AudioManager.Instance.PlayAudioSourceSui("Sui");
            Assert.Contains("heard: sound Obstacle, sound Sui\n", game.Screen());
            AudioSource[] sources = AudioManager.Instance.GetComponents<AudioSource>();
            Assert.Equal("Obstacle", sources[1].clip.name);
            Assert.Equal("Sui", sources[3].clip.name);
        }

        [Fact]
        public void J15_SceneExtrasRun()
        {
            Game game = NewGame();
            // The sleep lets wall-clock time pass before the two frames, so the FPS text must
            // parse to a value above 0.
            Thread.Sleep(600);
            Game.Frames(2);
            Assert.True(float.Parse(Find("ShowFPS/FPS").GetComponent<Text>().text) > 0);

            Text diamonds = Find("Diamonds/DiamondsNum").GetComponent<Text>();
            // In the stub Text each character is a quad CharWidth (10) wide, so vertex 4, the
            // second character's first corner, would sit at 10. Reading 15 shows that a mesh
            // effect on DiamondsNum moved it by 5 while leaving vertex 0 at 0.
            Assert.Equal("90", diamonds.text);
            Assert.Equal(0f, diamonds.vertices[0].position.x);
            Assert.Equal(Text.CharWidth + 5, diamonds.vertices[4].position.x);

            Transform fish = Find("Yu").transform;
            float least = 0, most = 0;
            // Over 400 frames the fish's x must reach exactly -2 and peak somewhere in (0, 2].
            for (int i = 0; i < 400; i++)
            {
                Engine.Frame();
                least = Math.Min(least, fish.localPosition.x);
                most = Math.Max(most, fish.localPosition.x);
            }
            Assert.Equal(-2f, least);
            Assert.True(most > 0 && most <= 2f);

            Material fade = Find("test").GetComponent<Renderer>().material;
            // The material's alpha climbs above 1, then the next frame lowers it.
            Until(() => fade.color.a > 1f);
            float top = fade.color.a;
            Engine.Frame();
            Assert.True(fade.color.a < top);

            // Tilting from 0 to 0.5 vibrates once and sets shakeTime to 1.
            game.Run("tilt 0");
            Assert.Contains("heard: vibrate\n", game.Run("tilt 0.5"));
            Assert.Equal(1, Find("mobileShake").GetComponent<mobileShake>().shakeTime);
        }

        [Fact]
        public void J17_TheMenuAppearsAfterHalfASecondAndPulses()
        {
            NoSavedData();
            Scene.Load(NoServer);
            GameObject logo = Find("MainDlg/logo/logoImage");
            Transform group = Find("MainDlg/group0").transform;
            // Logo, start button and group0 are all hidden after 25 frames and all shown by frame
            // 35; after that, group0's scale changes from one frame to the next.
            Game.Frames(25);
            Assert.False(logo.activeSelf || Find("MainDlg/btn_Start").activeSelf || group.gameObject.activeSelf);
            Game.Frames(10);
            Assert.True(logo.activeSelf && Find("MainDlg/btn_Start").activeSelf && group.gameObject.activeSelf);
            Vector3 before = group.localScale;
            Engine.Frame();
            Assert.NotEqual(before, group.localScale);
        }
    }
}
