/*
 * Drives real Battle scenes through GameHost. Each test opens a level with Fight, steps frames,
 * reads private fields by reflection and checks bosses, bullets, overlays and saved progress. The
 * checks read static state, such as BossMaker.bosses and EnemyBulletFactory.list, that the latest
 * Fight rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene;
using PhoenixForce.Source.GameScene.BossClasses;
using PhoenixForce.Source.GameScene.GasBomb;
using PhoenixForce.Source.GameScene.GunFireMod;
using PhoenixForce.Source.GameScene.SnakeSpit;
using PhoenixForce.Source.GUI;
using PhoenixForce.Source.Menus;
using Xunit;

namespace PhoenixForce.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Resets the progress statics the battle reads, giving phoenixUnlocked a 1 only at index
        /// 1. It turns the level generator off, opens the battle through the door transition and
        /// waits for the battle timer to start.
        /// </summary>
        static Battle Fight(int level, int phoenix = 1, int nextLevel = 100)
        {
            Auxiliar.nextLevel = nextLevel;
            Auxiliar.selectedPhoenix = phoenix;
            Auxiliar.phoenixUnlocked = new int[] { -1, 1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
            Battle.LEVEL_GENERATOR = false;
            Battle battle = GameHost.Open(new Battle(level));
            GameHost.StepUntil(() => Battle.timerActive);
            return battle;
        }

        // Steps with the phoenix shielded from hits.
        static void StepSafely(Battle battle, float seconds)
        {
            // Works in 0.25 s chunks and sets the invulnerability again before each one, so it
            // never runs out. One second takes four chunks.
            for (float t = 0; t < seconds; t += 0.25f)
            {
                battle.player.ivulnerableTime = 10;
                GameHost.Step(0.25f);
            }
        }

        /// <summary>
        /// Dividing by inverseScalePosition turns logical coordinates into window pixels, the
        /// reverse of how buttons read the mouse. The call runs on the game thread.
        /// </summary>
        static void AimMouse(Vector2 at)
        {
            Auxiliar.controlScheme = Scheme.Mouse;
            GameHost.Run(() => Mouse.SetPosition((int)(at.X / Auxiliar.inverseScalePosition), (int)(at.Y / Auxiliar.inverseScalePosition)));
        }

        [Fact]
        public void TheLevelsBossesFireThePhoenixMovesAndShootsThemDownAndCatchesThePrizeToWin()
        {
            // Read before the fight so the reward of one gem can be checked at the end.
            int gems = Auxiliar.gemsLevel[0];
            Battle battle = Fight(1, 1, 1);
            Boss boss = Assert.Single(BossMaker.bosses);
            Assert.Equal(0, GameHost.Field<int>(boss, "ID"));
            // The boss must fire within 5 s, before the phoenix moves.
            GameHost.StepUntil(() => EnemyBulletFactory.list.Count > 0, 5);

            Vector2 start = battle.player.GetPosition();
            // Aiming 200 units left must carry the phoenix more than 100 units left within one
            // second.
            AimMouse(start + new Vector2(-200, 0));
            StepSafely(battle, 1);
            Assert.True(battle.player.GetPosition().X < start.X - 100);
            AimMouse(new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT * 0.7f));

            List<int> parts = new List<int>();
            // Steps until the boss burns, at most 120 s, recording its part after each step.
            for (float t = 0; t < 120 && !boss.burning; t += 0.25f)
            {
                StepSafely(battle, 0.25f);
                parts.Add(GameHost.Field<int>(boss, "part"));
            }
            // Distinct keeps first-seen order, so the parts must appear as 1, 2, 3 in that order
            // and nothing else.
            Assert.Equal(new[] { 1, 2, 3 }, parts.Distinct());
            Assert.True(boss.burning);
            Assert.NotNull(GameHost.Field<Loot>(battle, "loot"));

            // Aiming at the screen center lets the phoenix reach the prize, which must lead to the
            // win screen within 15 s.
            AimMouse(new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f));
            GameHost.StepUntil(() => GameHost.Overlay is WinScreen, 15);
            Assert.Equal(gems + 1, Auxiliar.gemsLevel[0]);
        }

        [Fact]
        public void EachSpecialShotDoesItsWork()
        {
            // Fury's fire wave burns the bullets on its way
            Battle battle = Fight(1, 1);
            GameHost.StepUntil(() => EnemyBulletFactory.list.Count > 2, 5);
            battle.player.ivulnerableTime = 10;
            GameHost.Run(() => battle.PlayerCreateSpecialShot());
            GameHost.StepUntil(() => EnemyBulletFactory.list.Any(b => b.burned), 2);

            // Cryo's ice spikes freeze the bosses
            battle = Fight(1, 2);
            GameHost.Run(() => battle.PlayerCreateSpecialShot());
            GameHost.StepUntil(() => battle.freezeBoss > 0, 5);

            // Gast's shield burns what touches the phoenix
            battle = Fight(1, 5);
            GameHost.Run(() => battle.PlayerCreateSpecialShot());
            // A bullet with zero velocity at the phoenix's position stays touching the shield.
            GameHost.Run(() => EnemyBulletFactory.Create(0, battle.player.GetPosition(), Vector2.Zero));
            EnemyBullet touching = EnemyBulletFactory.list.Last();
            battle.player.ivulnerableTime = 10;
            GameHost.StepUntil(() => touching.burned, 1);

            // Tupã slows the game down while the phoenix focuses
            battle = Fight(1, 3);
            GameHost.Run(() =>
            {
                // Space is held while two updates run. The first applies it, and the second 0.1 s
                // update must advance timeLast by 0.03, checked to three decimals.
                Game1.instance.currentKeyboardState = new KeyboardState(Keys.Space);
                battle.Update(0.1f);
                float before = Battle.timeLast;
                battle.Update(0.1f);
                Assert.Equal(0.03f, Battle.timeLast - before, 3);
            });
        }

        [Fact]
        public void EscapeAndLosingFocusPauseTheBattleWhichResumesAfterThreeOrGoesToTheMap()
        {
            Battle battle = Fight(1);
            // Losing window focus must open the pause overlay within one frame step, and battle
            // time must then stay frozen for a second.
            GameHost.Run(() => GameHost.Scenes.Deactivated());
            GameHost.Step(0.1f);
            PauseScreen pause = Assert.IsType<PauseScreen>(GameHost.Overlay);
            float time = Battle.timeLast;
            GameHost.Step(1);
            Assert.Equal(time, Battle.timeLast);

            // The first pause button resumes. The overlay stays for 2.5 s, is gone by 3.5 s, and
            // the battle clock runs again.
            GameHost.Click(GameHost.Field<List<Button>>(pause, "buttons")[0]);
            GameHost.Step(2.5f);
            Assert.Same(pause, GameHost.Overlay);
            GameHost.Step(1);
            Assert.Null(GameHost.Overlay);
            GameHost.Step(0.5f);
            Assert.True(Battle.timeLast > time);

            // Back opens the pause again at once, and the second button leads to the world map.
            GameHost.Run(() => GameHost.Scenes.BackPressed());
            pause = Assert.IsType<PauseScreen>(GameHost.Overlay);
            GameHost.Click(GameHost.Field<List<Button>>(pause, "buttons")[1]);
            GameHost.StepUntil(() => GameHost.Scenes.currentScene is WorldMap && GameHost.Idle);
        }

        [Fact]
        public void AHitKillsThePhoenixPickingOneResetsTheLevelAndMenuGoesToTheMap()
        {
            Battle battle = Fight(1);
            Boss boss = BossMaker.bosses[0];
            GameHost.Run(() => boss.Hit(500));
            // the second gun, active from phase two, is part loaded
            Gun second = GameHost.Field<List<Gun>>(boss, "guns")[1];
            // Hits until part 2 starts, then loads the second gun partway before the phoenix is
            // killed.
            GameHost.Run(() => { while (GameHost.Field<int>(boss, "part") < 2) boss.Hit(10); second.Load(0.1f); });
            GameHost.Run(() => battle.player.Hit());
            GameHost.StepUntil(() => GameHost.Overlay is LoseScreen, 5);
            LoseScreen lose = (LoseScreen)GameHost.Overlay;
            GameHost.Step(1);

            // The first phoenix button must retry the same battle object with full boss HP, a
            // living phoenix and the gun's loading at 0.9.
            GameHost.Click(GameHost.Field<List<PhoenixButton>>(lose, "phoenixes")[0]);
            GameHost.StepUntil(() => GameHost.Overlay == null && GameHost.Idle, 5);
            Assert.Same(battle, GameHost.Scenes.currentScene);
            Assert.Equal(1f, boss.PercentHPLeft());
            Assert.Equal(0.9f, GameHost.Field<float>(second, "loading"));
            Assert.False(battle.player.dead);

            // A second death followed by the exit button leads to the world map.
            GameHost.StepUntil(() => Battle.timerActive);
            GameHost.Run(() => battle.player.Hit());
            GameHost.StepUntil(() => GameHost.Overlay is LoseScreen, 5);
            GameHost.Step(1);
            GameHost.Click(GameHost.Field<Button>(GameHost.Overlay, "exitButton"));
            GameHost.StepUntil(() => GameHost.Scenes.currentScene is WorldMap && GameHost.Idle);
        }

        [Fact]
        public void AWinGivesThePrizeKeepsTheBestTimeSavesAndUnlocksTheNextLevelOnTheMap()
        {
            // Level 5 with nextLevel 5, so this win moves progress on.
            Battle battle = Fight(5, 1, 5);
            int souls = Auxiliar.souls;
            // A stored 0 must be replaced by the 42 s of this fight.
            Auxiliar.bestTimes[4] = 0;
            Battle.timeLast = 42;
            GameHost.Run(() => battle.Win());
            WinScreen win = Assert.IsType<WinScreen>(GameHost.Overlay);
            Assert.Equal(1, Auxiliar.phoenixUnlocked[2]);
            // Each boss of the level yields 5 souls.
            Assert.Equal(souls + 5 * BossMaker.bosses.Count, Auxiliar.souls);
            Assert.Equal(42f, Auxiliar.bestTimes[4]);
            Assert.True(WorldMap.unlockNextLevelFlag);

            // The private static selectedWorld is set to -1 before continuing.
            GameHost.SetField(typeof(WorldMap), "selectedWorld", -1);
            GameHost.Step(1);
            // Continuing must reach the next level's pre-battle overlay. nextLevel must still be 6
            // after the save is loaded again.
            GameHost.Click(GameHost.Field<Button>(win, "continueButton"));
            GameHost.StepUntil(() => GameHost.Overlay is PreBattle, 15);
            Assert.Equal(6, Auxiliar.nextLevel);
            Assert.Equal(6, Battle.thisLevel);
            Assert.False(WorldMap.unlockNextLevelFlag);
            GameHost.Run(() => SaveLoadManager.Load());
            Assert.Equal(6, Auxiliar.nextLevel);
        }

        [Fact]
        public void WinningTheLastLevelOpensTheClosingPopupWithItsLinks()
        {
            // Level 100 is the last, and winning it leads to the closing popup.
            Battle battle = Fight(100, 1, 100);
            GameHost.Run(() => battle.Win());
            GameHost.SetField(typeof(WorldMap), "selectedWorld", -1);
            GameHost.Step(1);
            GameHost.Click(GameHost.Field<Button>(GameHost.Overlay, "continueButton"));
            GameHost.StepUntil(() => GameHost.Overlay is LastLevel && GameHost.Idle, 15);

            LastLevel last = (LastLevel)GameHost.Overlay;
            // Each link button must make the link opener write its link to the record file that
            // LinkRecorded polls.
            GameHost.Click(GameHost.Field<Button>(last, "facebook"));
            GameHost.Click(GameHost.Field<Button>(last, "twitter"));
            Assert.True(GameHost.LinkRecorded("https://facebook.com/ExampleStudio"));
            Assert.True(GameHost.LinkRecorded("https://twitter.com/examplestudio"));
            // The popup must be gone after the single frame that Click steps.
            GameHost.Click(GameHost.Field<Button>(last, "close"));
            Assert.Null(GameHost.Overlay);
        }

        [Fact]
        public void AimedQuickShotsKeepAimingShieldsAndHomingShotsSkipBurningBosses()
        {
            Battle battle = Fight(78);
            // Run rethrows any exception from the game thread, so each check here also fails the
            // test if a call throws, including the homing shots at the end.
            GameHost.Run(() =>
            {
                // a gun whose bullet aims at the phoenix aims every quick shot
                Gun gun = new SideShot().Setup(0, 1, 1, BossMaker.bosses[0], 0, QuickEnemyBulletMachine.GetGraphicID(7, 0, 1));
                gun.Fire(Vector2.Zero);
                gun.Fire(Vector2.Zero);
                // After two shots bulletID must read 1.
                Assert.Equal(1, GameHost.Field<int>(gun, "bulletID"));

                // the needle gun, tried and reset at the boss's start, fires its first needle at once
                Gun needles = GameHost.Field<List<Gun>>(BossMaker.bosses[1], "guns")[0];
                BossMaker.bosses[1].PreJit();
                int bullets = EnemyBulletFactory.list.Count;
                needles.Fire(Vector2.Zero);
                Assert.Equal(bullets + 1, EnemyBulletFactory.list.Count);

                // the cactus shields a living boss, not the burning one with the least life
                while (!BossMaker.bosses[0].burning) BossMaker.bosses[0].Hit(10);
                // bosses[0] burns, so the shield must go to the boss at index 1.
                BossMaker.instance.CastShieldOnSomebody();
                Assert.Equal(1, GameHost.Field<int>(BossShieldFactory.list.Last(), "bossIndex"));

                // the phoenix's homing shots, fired in the frame the last boss burns
                while (!BossMaker.bosses[1].burning) BossMaker.bosses[1].Hit(10);
                battle.player.UpdateGun(1);
            });
        }

        /// <summary>
        /// Returns SpitFactory's private static list itself, so it reflects later changes.
        /// </summary>
        static List<Spit> Spits()
        {
            return (List<Spit>)typeof(SpitFactory).GetField("list", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void SnakeSpitPairsFlyAtOneSpeedSpitsAllMoveAndBounceAndGasBombsKeepToTheirAreas()
        {
            // Both levels include boss 13; the power shot's spits must fly at 450 and the first
            // gun's at 300, to two decimals.
            foreach (int level in new[] { 86, 97 })
            {
                Fight(level);
                Boss snake = BossMaker.bosses.First(b => GameHost.Field<int>(b, "ID") == 13);
                GameHost.Run(() =>
                {
                    // both spits of each pair fly at one speed, whichever side the target is on
                    SpitFactory.DestroyAll();
                    PowerShot spitHell = GameHost.Field<PowerShot>(snake, "powerShot");
                    spitHell.GetType().GetMethod("Spit0").Invoke(spitHell, null);
                    Assert.All(Spits(), spit => Assert.Equal(450, spit.speed.Length(), 2));
                    SpitFactory.DestroyAll();
                    GameHost.Field<List<Gun>>(snake, "guns")[0].Fire(snake.GetGunPosition());
                    Assert.All(Spits(), spit => Assert.Equal(300, spit.speed.Length(), 2));
                });
            }
            GameHost.Run(() =>
            {
                // At speed 100 a 0.01 s update moves a spit 1 unit, so the first spit must be at
                // center.Y + 1. The off-screen spit and the pair 4 units apart moving away from
                // each other must not stop it.
                Vector2 center = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f);
                // a spit leaving the screen, or two spits moving apart, do not hold the others still
                SpitFactory.DestroyAll();
                SpitFactory.CreateSpit(center, new Vector2(0, 100), 0, 0);
                SpitFactory.CreateSpit(new Vector2(-100, -100), Vector2.Zero, 0, 0);
                SpitFactory.Update(0.01f);
                Assert.Equal(center.Y + 1, Spits()[0].position.Y, 3);
                SpitFactory.DestroyAll();
                SpitFactory.CreateSpit(center, new Vector2(0, 100), 0, 0);
                SpitFactory.CreateSpit(new Vector2(200, 200), new Vector2(-100, 0), 0, 0);
                SpitFactory.CreateSpit(new Vector2(204, 200), new Vector2(100, 0), 0, 0);
                SpitFactory.Update(0.01f);
                Assert.Equal(center.Y + 1, Spits()[0].position.Y, 3);

                // two spits that meet trade their speeds, however deep they overlap
                SpitFactory.DestroyAll();
                // Two spits 6 units apart closing at 100 each must leave the first moving at -100
                // after one update.
                SpitFactory.CreateSpit(new Vector2(200, 200), new Vector2(100, 0), 0, 0);
                SpitFactory.CreateSpit(new Vector2(206, 200), new Vector2(-100, 0), 0, 0);
                SpitFactory.Update(0.01f);
                Assert.Equal(-100, Spits()[0].speed.X, 3);

                // a harmless bomb takes a free area, whichever it is
                GasBomb first = null;
                for (int i = 0; i < 5; i++)
                {
                    // Only slot 8 is free, and each of five tries must take it, whatever choice
                    // Setup makes.
                    GasBomb.areasStatus = new bool[] { true, true, true, true, true, true, true, true, false };
                    first = new GasBomb().Setup(Vector2.Zero, 0);
                    Assert.True(GasBomb.areasStatus[8]);
                }
                // with none free it aims at the phoenix as a lethal bomb, and burning it frees no area
                GasBomb aimed = new GasBomb().Setup(Vector2.Zero, 0);
                Assert.True(GameHost.Field<bool>(aimed, "lethal"));
                aimed.Burn();
                Assert.True(GasBomb.areasStatus[0]);
                // a bomb burnt while vanishing leaves its area to the bomb that took it next
                for (int i = 0; i < 100 && GameHost.Field<object>(first, "status").ToString() != "vanishing"; i++)
                    first.Update(0.1f);
                Assert.False(GasBomb.areasStatus[8]);
                new GasBomb().Setup(Vector2.Zero, 0);
                first.Burn();
                Assert.True(GasBomb.areasStatus[8]);
            });
        }

        [Fact]
        public void EveryLevelOpensWithItsBossesFromLevelsAndBossSettingsAndFights()
        {
            // Levels.xml holds 100 level elements, each with one child per boss. The boss ids must
            // match BossMaker.bosses in order, with 1 to 4 bosses, and each level must run a
            // second.
            List<XElement> levels = XElement.Load("Content/Levels.xml").Elements().ToList();
            Assert.Equal(100, levels.Count);
            for (int level = 1; level <= 100; level++)
            {
                Battle battle = Fight(level);
                Assert.Equal(levels[level - 1].Elements().Select(b => (int)b.Attribute("id")), BossMaker.bosses.Select(b => GameHost.Field<int>(b, "ID")));
                Assert.InRange(BossMaker.bosses.Count, 1, 4);
                StepSafely(battle, 1);
            }
        }

        [Fact]
        public void EveryBossInBothVariationsFightsThroughItsPhasesAndPowerShot()
        {
            List<XElement> levels = XElement.Load("Content/Levels.xml").Elements().ToList();
            for (int id = 0; id < 14; id++)
                for (int variation = 0; variation < 2; variation++)
                {
                    // For each of 14 ids and 2 variations, picks the first level that contains
                    // that boss. If no level does, FindIndex gives -1, level is 0 and the lookup
                    // below throws.
                    Func<XElement, bool> isIt = b => (int)b.Attribute("id") == id && (int)b.Attribute("variation") == variation;
                    int level = 1 + levels.FindIndex(l => l.Elements().Any(isIt));
                    Battle battle = Fight(level);
                    // With the phoenix's guns off, only Hit changes the boss's HP.
                    battle.player.DeactivateGuns();
                    Boss boss = BossMaker.bosses[levels[level - 1].Elements().ToList().FindIndex(b => isIt(b))];

                    // HP goes to 70 % with a 1.5 s step, then to 30 %. The boss must then reach
                    // powerUp and return to flying within 20 s.
                    GameHost.Run(() => { while (boss.PercentHPLeft() > 0.7f) boss.Hit(10); });
                    StepSafely(battle, 1.5f);
                    GameHost.Run(() => { while (boss.PercentHPLeft() > 0.3f) boss.Hit(10); });
                    bool poweredUp = false;
                    for (float t = 0; t < 20 && !(poweredUp && boss.body.status == Body.Status.flying); t += 0.25f)
                    {
                        StepSafely(battle, 0.25f);
                        poweredUp |= boss.body.status == Body.Status.powerUp;
                    }
                    Assert.True(poweredUp && boss.body.status == Body.Status.flying, "boss " + id + " variation " + variation + " used no power shot");
                    // the last hit lands within a frame, as a bullet's does
                    GameHost.Run(() => { while (!boss.burning) boss.Hit(10); battle.Update(0); });
                    // The burning boss must stop being alive within 5 s.
                    GameHost.StepUntil(() => !boss.alive, 5);
                }
        }
    }
}
