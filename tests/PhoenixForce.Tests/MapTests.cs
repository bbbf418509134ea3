/*
 * Drives the world map and the screens opened from it through the GameHost harness. Each test
 * first sets the shared static progress (next level, unlocked phoenixes, selected world) so
 * WorldMap starts from a known state. It then clicks buttons, steps frames and reads private
 * fields by name. OpenMap and OpenPreBattle are internal helpers, so other test classes in the
 * assembly can call them. Several tests change static state such as souls, phoenix levels or
 * settings and put some of it back at the end, because later tests read the same statics. Scene
 * changes are awaited with StepUntil on currentScene plus Idle rather than a fixed number of
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using PhoenixForce.Source;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene;
using PhoenixForce.Source.GameScene.BossClasses;
using PhoenixForce.Source.Menus;
using Xunit;

namespace PhoenixForce.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Resets every static the map reads before building it. The default world of -1 is stored
        /// as is; with nextLevel 30, the first test shows the map then opens on world 1. Only
        /// phoenix index 1 is marked unlocked (1); every other entry is -1.
        /// </summary>
        internal static WorldMap OpenMap(int nextLevel, int world = -1)
        {
            Auxiliar.nextLevel = nextLevel;
            WorldMap.unlockNextLevelFlag = false;
            WorldMap.markedLevel = 0;
            Auxiliar.phoenixUnlocked = new int[] { -1, 1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
            // selectedWorld is set through typeof(WorldMap), so it is static and must be in place
            // before the constructor runs.
            GameHost.SetField(typeof(WorldMap), "selectedWorld", world);
            return GameHost.Open(new WorldMap());
        }

        /// <summary>
        /// Reads the button's private unlocked flag, since the test cannot see it otherwise.
        /// </summary>
        static bool Unlocked(LevelButton level)
        {
            return GameHost.Field<bool>(level, "unlocked");
        }

        [Fact]
        public void MapOpensOnTheNextLevelsWorldUnlocksUpToItPansWithinLimitsAndChangesWorld()
        {
            WorldMap map = OpenMap(30);
            Assert.Equal(1, GameHost.Field<int>(map, "selectedWorld"));
            List<LevelButton> levels = GameHost.Field<List<LevelButton>>(map, "levels");
            // A world holds 25 buttons. With nextLevel 30, index 9 is unlocked and index 10 is
            // not, so unlocking stops exactly at the next level.
            Assert.Equal(25, levels.Count);
            Assert.True(Unlocked(levels[9]));
            Assert.False(Unlocked(levels[10]));

            // A huge push in each direction must clamp the camera: the positive push ends at
            // limitMin and the negative one at limitMax.
            foreach (float push in new[] { 100000f, -100000f })
            {
                GameHost.Call(map, "MoveCamera", new Vector2(push, push));
                Vector2 limit = GameHost.Field<Vector2>(map, push > 0 ? "limitMin" : "limitMax");
                Assert.Equal(limit, GameHost.Field<Vector2>(map, "cameraPos"));
            }

            GameHost.Click(GameHost.Field<Button>(map, "nextWorld"));
            // Changing world replaces the scene with a new WorldMap, so the test waits for
            // currentScene to change and for the transition to settle.
            GameHost.StepUntil(() => GameHost.Scenes.currentScene != map && GameHost.Idle);
            WorldMap next = (WorldMap)GameHost.Scenes.currentScene;
            Assert.Equal(2, GameHost.Field<int>(next, "selectedWorld"));
            // World 2's first level stays locked because nextLevel 30 lies in world 1.
            Assert.False(Unlocked(GameHost.Field<List<LevelButton>>(next, "levels")[0]));

            GameHost.Click(GameHost.Field<Button>(next, "previousWorld"));
            GameHost.StepUntil(() => GameHost.Scenes.currentScene != next && GameHost.Idle);
            Assert.Equal(1, GameHost.Field<int>(GameHost.Scenes.currentScene, "selectedWorld"));
        }

        [Fact]
        public void SettingsSwitchesCycleAreSavedAndTheSupportLinkIsHandedOn()
        {
            // Next level 3 gives a plain map whose settings button opens the SettingsScreen
            // overlay; Step(1) lets it finish opening.
            WorldMap map = OpenMap(3);
            GameHost.Click(GameHost.Field<Button>(map, "settings"));
            SettingsScreen settings = Assert.IsType<SettingsScreen>(GameHost.Overlay);
            GameHost.Step(1);
            List<SwitchButton> switches = GameHost.Field<List<SwitchButton>>(settings, "options");

            for (int index = 0; index < 2; index++)
            {
                // Each switch starts at 3, and four clicks read 0, 1, 2, 3. So a switch has four
                // states and wraps from 3 back to 0.
                SettingsScreen.settings[index] = 3;
                List<int> seen = new List<int>();
                for (int i = 0; i < 4; i++)
                {
                    GameHost.Click(switches[index]);
                    seen.Add(SettingsScreen.settings[index]);
                }
                Assert.Equal(new[] { 0, 1, 2, 3 }, seen);
            }
            // One more click leaves switch 1 at 0, the value checked after reloading below.
            GameHost.Click(switches[1]);
            Assert.Equal(0, SettingsScreen.settings[1]);

            GameHost.Click(GameHost.Field<LabelButton>(settings, "support"));
            // The support label hands its link to the host's recorder instead of opening it.
            Assert.True(GameHost.LinkRecorded("mailto:?to=help@support.example"));

            // After the overlay closes, forcing 3 and then calling Load brings back 0, so the 0
            // was saved by then.
            GameHost.Run(() => settings.BackPressed());
            GameHost.StepUntil(() => GameHost.Overlay == null);
            SettingsScreen.settings[1] = 3;
            GameHost.Run(() => SaveLoadManager.Load());
            Assert.Equal(0, SettingsScreen.settings[1]);
            // Puts the setting back to 3 and saves, so later tests and the save file start from
            // that value.
            SettingsScreen.settings[1] = 3;
            GameHost.Run(() => SaveLoadManager.Save());
        }

        /// <summary>
        /// level is an absolute level number, while the button list is indexed from the world's
        /// firstLevel. For example, if firstLevel were 1, level 5 would be button 4. Step(1) lets
        /// the PreBattle overlay finish opening.
        /// </summary>
        internal static PreBattle OpenPreBattle(int level, int nextLevel)
        {
            WorldMap map = OpenMap(nextLevel);
            int first = GameHost.Field<int>(map, "firstLevel");
            GameHost.Click(GameHost.Field<Button>(GameHost.Field<List<LevelButton>>(map, "levels")[level - first], "levelButton"));
            PreBattle preBattle = Assert.IsType<PreBattle>(GameHost.Overlay);
            GameHost.Step(1);
            return preBattle;
        }

        [Fact]
        public void PreBattleShowsThePrizeAndOnlyUnlockedPhoenixesCanBePicked()
        {
            PreBattle preBattle = OpenPreBattle(5, 5);
            // Level 5 shows the phoenix2 prize.
            Assert.EndsWith("PreLevel/phoenix2", GameHost.Field<SpriteAnimated>(preBattle, "prize").texture.Name);
            List<PhoenixButton> phoenixes = GameHost.Field<List<PhoenixButton>>(preBattle, "phoenixes");

            // phoenixes[1] is locked (its phoenixUnlocked entry is -1), so clicking it leaves the
            // PreBattle overlay in place.
            GameHost.Click(phoenixes[1]);
            Assert.Same(preBattle, GameHost.Overlay);

            // phoenixes[0] opens the upgrade overlay and sets selectedPhoenix to 1, so button i
            // picks phoenix i + 1.
            GameHost.Click(phoenixes[0]);
            Assert.IsType<UpgradePhoenix>(GameHost.Overlay);
            Assert.Equal(1, Auxiliar.selectedPhoenix);

            // a phoenix prize not won yet is not named
            preBattle = OpenPreBattle(15, 15);
            Assert.EndsWith("PreLevel/phoenix3", GameHost.Field<SpriteAnimated>(preBattle, "prize").texture.Name);
            // With nextLevel 15, the level 15 prize is not yet won, so no prize mark sprite is
            // made.
            Assert.Null(GameHost.Field<Sprite>(preBattle, "prizeMark"));
        }

        static string Shown(Text text)
        {
            return GameHost.Field<string>(text, "text");
        }

        [Fact]
        public void LevelUpSpendsSoulsRaisesTheFiguresIsRefusedWhenShortAndPlayStartsTheBattle()
        {
            // The phoenix starts at level 3 with 20 souls. The level-up costs 5 * 3 - 1 = 14
            // souls, leaving 6.
            PhoenixLevelManager.phoenixLevel[0] = 3;
            Auxiliar.souls = 20;
            OpenPreBattle(2, 5);
            GameHost.Click(GameHost.Field<List<PhoenixButton>>(GameHost.Overlay, "phoenixes")[0]);
            UpgradePhoenix upgrade = Assert.IsType<UpgradePhoenix>(GameHost.Overlay);
            GameHost.Step(1);

            float damage = PhoenixLevelManager.GetDamage(1), cooldown = PhoenixLevelManager.GetCooldown(1);
            GameHost.Click(GameHost.Field<PurchaseButton>(upgrade, "levelUp"));
            Assert.Equal(20 - (5 * 3 - 1), Auxiliar.souls);
            Assert.Equal(4, PhoenixLevelManager.phoenixLevel[0]);
            List<Text> figures = GameHost.Field<List<Text>>(upgrade, "currentState");
            // The figures shown are damage times 200 and cooldown times 10, each rounded.
            Assert.Equal(Math.Round(PhoenixLevelManager.GetDamage(1) * 200).ToString(), Shown(figures[0]));
            Assert.Equal(Math.Round(PhoenixLevelManager.GetCooldown(1) * 10).ToString(), Shown(figures[1]));
            Assert.True(PhoenixLevelManager.GetDamage(1) > damage && PhoenixLevelManager.GetCooldown(1) < cooldown);

            // With only 6 souls left, the second level-up is refused: both souls and level stay
            // unchanged.
            GameHost.Click(GameHost.Field<PurchaseButton>(upgrade, "levelUp"));
            Assert.Equal(6, Auxiliar.souls);
            Assert.Equal(4, PhoenixLevelManager.phoenixLevel[0]);

            GameHost.Click(GameHost.Field<Button>(upgrade, "play"));
            GameHost.StepUntil(() => GameHost.Scenes.currentScene is Battle && GameHost.Idle);
            // Play starts a Battle for the level chosen on the map, here 2.
            Assert.Equal(2, Battle.thisLevel);
            // Restores phoenix level 1 for the tests that follow.
            PhoenixLevelManager.phoenixLevel[0] = 1;
        }

        [Fact]
        public void ChallengeIsLockedBelowLevel54ThenSendsFourRandomBossesAndAWinRaisesIt()
        {
            // With nextLevel 20, challenge mode is locked, so the click opens no overlay.
            WorldMap map = OpenMap(20);
            GameHost.Click(GameHost.Field<Button>(map, "challengeMode"));
            Assert.Null(GameHost.Overlay);

            // With nextLevel 60, the challenge button opens a PreBattle overlay. The run then goes
            // through phoenix choice and play like a normal level.
            map = OpenMap(60);
            int challenge = Auxiliar.challengeLevel;
            GameHost.Click(GameHost.Field<Button>(map, "challengeMode"));
            Assert.IsType<PreBattle>(GameHost.Overlay);
            GameHost.Step(1);
            GameHost.Click(GameHost.Field<List<PhoenixButton>>(GameHost.Overlay, "phoenixes")[0]);
            GameHost.Step(1);
            GameHost.Click(GameHost.Field<Button>(GameHost.Overlay, "play"));
            GameHost.StepUntil(() => GameHost.Scenes.currentScene is Battle && GameHost.Idle);

            Assert.True(Battle.LEVEL_GENERATOR);
            // The generated challenge battle holds four bosses with distinct IDs.
            Assert.Equal(4, BossMaker.bosses.Select(b => GameHost.Field<int>(b, "ID")).Distinct().Count());
            // Winning a generated battle raises challengeLevel by exactly one and shows the
            // WinScreen overlay.
            GameHost.Run(() => ((Battle)GameHost.Scenes.currentScene).Win());
            Assert.Equal(challenge + 1, Auxiliar.challengeLevel);
            Assert.IsType<WinScreen>(GameHost.Overlay);
        }
    }
}
