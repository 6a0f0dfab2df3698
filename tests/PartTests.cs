/*
 * Exercises three supporting parts through the game's own calls. It checks config tables imported
 * from comma rows, saved into GameData as JSON and read back once the first-run flag is cleared.
 * It checks that the bullet pool reuses released units across scene reloads, and that the DES
 * string helpers behave as expected. Play's NoSavedData and NewGame reset the prefs file and the
 * GameData singleton, so no case sees another's saved state.
 */
using System.Collections.Generic;
using System.Linq;
using JalveTia.Comp;
using JalveTia.Pool;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>The own parts the jobs rest on, through the game's code as it calls them.</summary>
    public class PartTests
    {
        /// <summary>
        /// Splits on commas only, so semicolon lists such as "3;4;5" stay in one cell for the
        /// config to turn into an array.
        /// </summary>
        private static List<string> Row(string line) => line.Split(',').ToList();

        [Fact]
        public void J16_ConfigsImportRowsFindThemByIndexAndSaveThem()
        {
            NoSavedData();
            var cards = new CardConfig();
            // Columns map by position: id 7, PagodaType 1, Road 2, RotationAngle 15, three
            // semicolon lists, then Num 9 last.
            cards.resetData(new List<List<string>> { Row("7,1,2,15,3;4;5,0;1;0,0;2.5;1,9") });
            CardInfo card = cards.GetInfo(7);
            Assert.Equal(new[] { 1, 2, 15, 9 }, new[] { card.PagodaType, card.Road, card.RotationAngle, card.Num });
            Assert.Equal(new[] { 3, 4, 5 }, card.PagodaNum);
            Assert.Equal(new[] { 0, 1, 0 }, card.ObstacleId);
            Assert.Equal(new[] { 0f, 2.5f, 1f }, card.ObstacSpeed);
            // On this fresh data OnEnable leaves the table stored as JSON under the key
            // CardConfig.
            cards.OnEnable();
            Assert.Contains("\"PagodaNum\":[3,4,5]", GameData.Instance.GetString("CardConfig", null));

            var boxes = new BoxInfoConfig();
            // Ids 4 and 1 arrive out of order, so GetInfo must look rows up by their first column
            // rather than by row position.
            boxes.resetData(new List<List<string>> { Row("4,3,50,2"), Row("1,5,80,0") });
            Assert.Equal(50, boxes.GetInfo(4).Diamonds);
            Assert.Equal(5, boxes.GetInfo(1).CatNum);
            boxes.SaveData();
            Assert.Contains("\"CatNum\":5", GameData.Instance.GetString("BoxInfoConfig", null));

            var tanks = new TankeConfig();
            tanks.resetData(new List<List<string>> { Row("3,突击坦克,1;300,0") });
            Assert.Equal("突击坦克", tanks.GetInfo(3).Name);
            Assert.Equal(new[] { 1, 300 }, tanks.GetInfo(3).Price);
            tanks.SaveData();

            // Past the first run the configs are read back from what was saved.
            GameData.Instance.SetInt("first", 0);
            // These new instances were never given rows, so anything GetInfo finds can only come
            // from the saved JSON.
            var savedCards = new CardConfig();
            savedCards.OnEnable();
            Assert.Equal(new[] { 3, 4, 5 }, savedCards.GetInfo(7).PagodaNum);
            var savedBoxes = new BoxInfoConfig();
            savedBoxes.OnEnable();
            Assert.Equal(5, savedBoxes.GetInfo(1).CatNum);
            var savedTanks = new TankeConfig();
            savedTanks.OnEnable();
            Assert.Equal("突击坦克", savedTanks.GetInfo(3).Name);
        }

        [Fact]
        public void PoolTakesRestoresAndTakesBackTheSameUnit()
        {
            NewGame();
            Transform first = Singletons.Get<Pool_Comp>("Pool_Bullet").transform;
            // A new scene load finds the last one's pools destroyed and makes them again.
            NewGame();
            Transform pool = Singletons.Get<Pool_Comp>("Pool_Bullet").transform;
            Assert.NotSame(first, pool);
            Assert.Equal(BulletAdmin._instance.transform, pool.parent);
            BulletAdmin._instance.BulletCreate();
            Bullet bullet = pool.GetChild(0).GetComponent<Bullet>();
            Assert.True(bullet.gameObject.activeSelf);
            // A second restore must not put the unit back twice; the next BulletCreate reuses it
            // and the child count stays 1.
            bullet.restore();
            bullet.restore();
            Assert.False(bullet.gameObject.activeSelf);
            BulletAdmin._instance.BulletCreate();
            Assert.Equal(1, pool.childCount);
            Assert.True(bullet.gameObject.activeSelf);
            Assert.Equal(Pool_Type.Work, bullet.state().InPool);
            // With the only unit at work, the pool must make another.
            BulletAdmin._instance.BulletCreate();
            Assert.Equal(2, pool.childCount);
        }

        [Fact]
        public void EncryptionGivesEmptyForNothingAndRoundTrips()
        {
            // Null and empty input both come back as "" instead of failing.
            Assert.Equal("", StringEncryption.DecryptDES(null, "12345678"));
            Assert.Equal("", StringEncryption.EncryptDES("", "12345678"));
            string secret = StringEncryption.EncryptDES("1|#|diamonds|#|90", "abcdef12");
            // A one-character change in the key must change the ciphertext.
            Assert.NotEqual(secret, StringEncryption.EncryptDES("1|#|diamonds|#|90", "abcdef13"));
            Assert.Equal("1|#|diamonds|#|90", StringEncryption.DecryptDES(secret, "abcdef12"));
        }
    }
}
