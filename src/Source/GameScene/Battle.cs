/*
 * Runs one boss level as a scene. Begin builds the player, controls, bosses, background, music and
 * the selected phoenix's special shot. Update then drives an intro phase, then live play, pushing
 * every projectile factory and collision check each frame. Boss-side objects are advanced with a
 * separate delta that a freeze can slow, and pause and end-of-fight work set flags that are
 * handled at the end of Update. Reset restores the level for a retry from the lose or win screen,
 * and End releases everything.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene.Controls;
using PhoenixForce.Source.Menus;
using PhoenixForce.Source.GameScene.BossClasses;
using PhoenixForce.Source.GameScene.PlayerClasses.SpecialShots;

namespace PhoenixForce.Source.GameScene
{
    public class Battle : Scene
    {
        public Player player { get; private set; }
        private OmniControl controller;
        private Backdrop background;
        private BossMaker bossMaker;
        private SpecialShot playerSpecialShot;

        private MusicManager musicManager;

        /// <summary>
        /// Static so that screens constructed elsewhere can read the current level number.
        /// </summary>
        public static int thisLevel;
        private bool apresentation;

        /// <summary>
        /// Fight duration in seconds, accumulated only while timerActive is set and reported to the
        /// win screen.
        /// </summary>
        public static float timeLast = 0;
        public static bool timerActive = false;

        public static bool LEVEL_GENERATOR = false;

        private int phoenixID;

        public bool flagPause = false;
        private bool flagBurnAll = false;
        /// <summary>
        /// Seconds left of the boss slow-down; FreezeEnemies sets it to 3 and Update counts it
        /// down.
        /// </summary>
        public float freezeBoss = 0;

        private Loot loot;

        public Battle(int level)
        {
            Battle.thisLevel = level;
        }

        public Battle()
        {
        }

        public override void Begin(SceneManager sceneManager)
        {
            phoenixID = Auxiliar.selectedPhoenix;

            this.sceneManager = sceneManager;

            // A throwaway LoseScreen and a throwaway Loot are built only so that their End and
            // Clear run before the new fight.
            new LoseScreen(Reset).End();//clear lose screen (just in case)
            WinScreen.EarlySetup(thisLevel);

            new Loot(thisLevel, Vector2.Zero).Clear();//clear loot (just in case)

            ParticlesMachine.LevelSetup();
            
            player = new Player(PhoenixDown, PlayerCreateSpecialShot);
            // The player reference is published before the Backdrop is built and before any
            // factory runs, because the background and air strikes read the player's position
            // through it.
            EnemyBulletFactory.playerRef = player;

            controller = new OmniControl(100);

            bossMaker = new BossMaker(this, thisLevel);

            background = new Backdrop(thisLevel, LEVEL_GENERATOR);

            // This must follow the creation of bossMaker and the player, since IceSpike reads the
            // boss count and GastShield takes the player.
            SetupPhoenixPower();

            apresentation = true;
            timerActive = false;
            timeLast = 0;

            BurnAll();//just in case
            QuickEnemyBulletMachine.DestroyAllAndReset();

            musicManager = new MusicManager(bossMaker.GetNBossesAlive());
            musicManager.Start();
        }

        public override void Update(float deltaSeconds)
        {
            musicManager.Update();

            MouseState state = Mouse.GetState();

            if (Auxiliar.selectedPhoenix == 3)
            {
                if (controller.TupaCondition(state) && !player.dead)
                {
                    // Slowing deltaSeconds affects everything updated this frame, including
                    // timeLast. The flag is kept so that Draw applies the same 0.3 factor.
                    deltaSeconds *= 0.3f;//slow game
                    timeSlowDown = true;
                }
                else
                {
                    timeSlowDown = false;
                }
            }

            

            float deltaBoss = deltaSeconds;
            if (freezeBoss > 0)
            {
                // Bosses run at 10% speed until under 0.9 s remain, then ramp back linearly. For
                // example, freezeBoss = 0.5 gives half speed. The countdown uses the player-side
                // delta, so a freeze of 3 lasts about 3 s of game time.
                if (freezeBoss < 0.9f)
                    deltaBoss *= (1 - freezeBoss);
                else
                    deltaBoss *= 0.1f;

                freezeBoss -= deltaSeconds;
            }

            Vector2 movementDelta = player.GetMovement(controller.GetMovement(state, deltaSeconds));
            player.GiveFingerDistance(controller.GetFingerDistance());

            background.SendPhoenixMovement(movementDelta);

            // During the intro, only the presentation animations run. The fight timer and the
            // controller start once bossMaker reports that the intro has finished.
            if (apresentation)
            {
                player.Apresentation(deltaSeconds);
                bool apresentationFinished = bossMaker.Apresentation(deltaSeconds);
                if (apresentationFinished)
                {
                    apresentation = false;
                    timerActive = true;
                    controller.SetActive();
                }
            }
            else
            {
                player.Update(deltaSeconds);

                player.UpdateGun(deltaSeconds);
                playerSpecialShot.Update(deltaSeconds);

                bossMaker.Update(deltaBoss);

            }

            player.CheckBossCollision(bossMaker);
            PlayerBulletFactory.Update(deltaSeconds, bossMaker);

            EnemyBulletFactory.CheckCollision(player);
            // Enemy projectiles all advance with deltaBoss so that a freeze slows them together
            // with the bosses. Player bullets, loot and the background keep the normal delta.
            EnemyBulletFactory.Update(deltaBoss);

            QuickEnemyBulletMachine.Update(deltaBoss);

            EnemyLaserFactory.Update(deltaBoss);
            EnemyLaserFactory.CheckCollision(player);

            BossClasses.BossShieldFactory.Update(deltaBoss);
            BossClasses.BossShieldFactory.CheckCollision(player);

            SnakeSpit.SpitFactory.Update(deltaBoss);
            SnakeSpit.SpitFactory.CheckCollision(player);

            if (loot != null)
                if (loot.Update(deltaSeconds, player))
                    PrizeCollected();


            background.Update(deltaSeconds);
            ParticlesMachine.Update(deltaSeconds);

            AirStrike.AirStrikeFactory.Update(deltaBoss);
            AirStrike.AirStrikeFactory.CheckCollision(player);
            MagicChain.MagicChainFactory.Update(deltaBoss);
            MagicChain.MagicChainFactory.CheckCollision(player);
            GasBomb.GasBombFactory.Update(deltaBoss);
            GasBomb.GasBombFactory.CheckCollision(player);

            FrogAttacks.FlailFactory.Update(deltaBoss);
            FrogAttacks.FlailFactory.CheckCollision(player);
            FrogAttacks.TongueAttack.Update(deltaBoss);
            FrogAttacks.TongueAttack.CheckCollision(player);


            if (timerActive)
                timeLast += deltaSeconds;

            // Pause and burn-all requests arrive from outside the frame loop and are handled only
            // after all updates for this frame are done.
            if (flagPause)
            {
                flagPause = false;
                PauseGame();
            }

            if (flagBurnAll)
            {
                flagBurnAll = false;
                BurnAllAndWin();
            }  
        }

        private bool timeSlowDown;

        public override void Draw(float deltaSeconds)
        {
            if (timeSlowDown)
            {
                deltaSeconds *= 0.3f;
            }

   
            // This recomputes the same freeze factor as Update but does not decrement freezeBoss;
            // only Update counts it down.
            float deltaBoss = deltaSeconds;
            if (freezeBoss > 0)
            {
                if (freezeBoss < 0.9f)
                    deltaBoss *= (1 - freezeBoss);
                else
                    deltaBoss *= 0.1f;
            }

            // The call order sets the layering: the background first, then the air strikes beneath
            // the player, and the gas bombs last on top.
            background.Draw();

            AirStrike.AirStrikeFactory.Draw(deltaBoss);

            PlayerBulletFactory.Draw(deltaSeconds);

            if(loot != null)
                loot.Draw();

            controller.Draw();

            FrogAttacks.FlailFactory.Draw(deltaBoss);

            player.Draw(deltaSeconds);

            EnemyBulletFactory.Draw(deltaBoss);

            // Collisions for these quick bullets are checked here in Draw, not in Update.
            QuickEnemyBulletMachine.DrawAndCollide(deltaBoss, player);

            MagicChain.MagicChainFactory.Draw(deltaBoss);

            EnemyLaserFactory.Draw(deltaBoss);

            SnakeSpit.SpitFactory.Draw(deltaBoss);

            BossClasses.BossShieldFactory.Draw(deltaBoss);

            bossMaker.Draw(deltaBoss);

            FrogAttacks.TongueAttack.Draw();

            playerSpecialShot.Draw(deltaSeconds);
            ParticlesMachine.Draw();

            GasBomb.GasBombFactory.Draw(deltaBoss);
        }

        /// <summary>
        /// Projectiles are burned on the next Update through the flag, and the win screen follows
        /// 1.5 s later.
        /// </summary>
        public void AllBossesGone()
        {
            flagBurnAll = true;
            timerActive = false;
            TimerActionManager.NewAction(new TimerAction(1.5f, new Action(Win)));
        }

        public void PrizeCollected()
        {
            TimerActionManager.NewAction(new TimerAction(0.5f, new Action(Win)));
        }

        public void PrizeDropped(Vector2 position)
        {
            // The prize comes from the level's entry in Auxiliar.prizesList. The fight stops as in
            // AllBossesGone, and any boss freeze is cancelled.
            loot = new Loot(Auxiliar.prizesList[thisLevel], position);
            flagBurnAll = true;
            timerActive = false;
            freezeBoss = 0;
        }

        /// <summary>
        /// This destroys every enemy projectile with its burn effect but keeps the factories
        /// usable, unlike DeactivateAll and ClearAll.
        /// </summary>
        void BurnAll()
        {
            EnemyBulletFactory.BurnAll();
            EnemyLaserFactory.BurnAll();
            AirStrike.AirStrikeFactory.BurnAll();
            MagicChain.MagicChainFactory.BurnAll();
            GasBomb.GasBombFactory.BurnAll();
            FrogAttacks.FlailFactory.BurnAll();
            FrogAttacks.TongueAttack.Deactivate();
            BossClasses.BossShieldFactory.BurnAll();
            SnakeSpit.SpitFactory.BurnAll();

            QuickEnemyBulletMachine.BurnAll();
        }

        void BurnAllAndWin()
        {
            BurnAll();
            player.DeactivateGuns();

            musicManager.Victory();
        }

        public void Reset()
        {
            // Reset is handed to LoseScreen and WinScreen as the retry callback, so it must bring
            // every system back to its state at the start of a fight.
            timesUsedRevive = 0;

            PlayerBulletFactory.DeactivateAll();
            EnemyBulletFactory.DeactivateAll();

            ParticlesMachine.DeactivateAll();

            if (loot != null)
                loot.Clear();

            EnemyLaserFactory.DeactivateAll();
            AirStrike.AirStrikeFactory.DeactivateAll();
            MagicChain.MagicChainFactory.DeactivateAll();
            GasBomb.GasBombFactory.DeactivateAll();
            FrogAttacks.FlailFactory.DeactivateAll();
            FrogAttacks.TongueAttack.Deactivate();
            BossClasses.BossShieldFactory.DeactivateAll();
            SnakeSpit.SpitFactory.DeactivateAll();

            QuickEnemyBulletMachine.DeactivateAll();

            player.Reset();
            bossMaker.Reset();
            controller.Reset();
            background.Reset();

            freezeBoss = 0;

            apresentation = true;
            timerActive = false;
            timeLast = 0;

            sceneManager.CloseOverlayScene();

            playerSpecialShot.Reset();

            // If a different phoenix was chosen between attempts, the special shot is rebuilt and
            // player bullets are cleared.
            if (phoenixID != Auxiliar.selectedPhoenix)
            {
                phoenixID = Auxiliar.selectedPhoenix;
                SetupPhoenixPower();
                PlayerBulletFactory.ClearAll();
            }

            System.GC.Collect();

            musicManager.Reset();
        }

        private void SetupPhoenixPower()
        {
            // Phoenixes 0, 3, 4 and any unlisted id get a shot that does nothing.
            switch(Auxiliar.selectedPhoenix)
            {
                case 0:
                    playerSpecialShot = new Empty();
                    break;
                case 1:
                    playerSpecialShot = new FireWave();
                    break;
                case 2:
                    playerSpecialShot = new IceSpike(FreezeEnemies, bossMaker.GetNBossesAlive());
                    break;
                case 3:
                    playerSpecialShot = new Empty();
                    break;
                case 4:
                    playerSpecialShot = new Empty();
                    break;
                case 5:
                    playerSpecialShot = new GastShield(player);
                    break;
                default:
                    playerSpecialShot = new Empty();
                    break;
            }
        }

        void FreezeEnemies()
        {
            // Three seconds of boss slow-down, decayed in Update.
            freezeBoss = 3;
            bossMaker.FreezeAll();
        }

        private void SimpleClearAll()
        {
            MagicChain.MagicChainFactory.ClearAll();
            EnemyLaserFactory.ClearAll();
            AirStrike.AirStrikeFactory.ClearAll();
            EnemyBulletFactory.ClearAll();
            PlayerBulletFactory.ClearAll();

            ParticlesMachine.DeactivateAll();

            if (loot != null)
                loot.Clear();

            GasBomb.GasBombFactory.ClearAll();
            FrogAttacks.FlailFactory.ClearAll();
            FrogAttacks.TongueAttack.Clear();
            BossClasses.BossShieldFactory.ClearAll();
            SnakeSpit.SpitFactory.ClearAll();

            QuickEnemyBulletMachine.ClearAll();
        }

        public override void End()
        {
            SoundManager.UnloadAll();

            // Clear returns null, so the background and player references are dropped here.
            background = background.Clear();
            player = player.Clear();
            TimerActionManager.Clear();
            bossMaker.Clear();
            bossMaker = null;
            controller.Clear();
            controller = null;

            // This runs after the main objects are cleared and releases each factory's storage;
            // for AirStrikeFactory the list is nulled, so a later fight needs its Setup again.
            SimpleClearAll();

            musicManager.Clear();
            
        }

        public override void BackPressed()
        {
            PauseGame();
        }

        private void PauseGame()
        {
            sceneManager.LoadOverlayScene(new PauseScreen());
            musicManager.Pause();
        }

        public void PhoenixDown()
        {
            Fail();
        }

        public void Fail()
        {
            sceneManager.LoadOverlayScene(new LoseScreen(Reset));
            musicManager.Defeat();
        }

        int timesUsedRevive;
        public void ReviveBought()
        {
            player.Revive();
            // Clearing the screen of enemy projectiles gives the revived player a clean start; the
            // counter is reset only in Reset.
            BurnAll();

            this.bossMaker.StopForASec();

            musicManager.Resume();

            this.timesUsedRevive++;
        }

        public void Win()
        {
            WorldMap.showWinScreenFlag = false;

            // The next level is unlocked only when this is the furthest level reached.
            if (Auxiliar.nextLevel == thisLevel)
            {
                WorldMap.unlockNextLevelFlag = true;
            }


            // Progress is saved before the win screen is shown.
            SaveLoadManager.SaveProgress();

            sceneManager.LoadOverlayScene(new WinScreen(thisLevel, timeLast, BossClasses.BossMaker.bosses.Count, Reset));
        }

      

        public void PlayerCreateSpecialShot()
        {
            if (playerSpecialShot != null)
                playerSpecialShot.Setup(player.GetPosition());
        }

        public void Unpaused()
        {
            controller.Clear();

            musicManager.Resume();
        }

        public void BossProgress()
        {
            musicManager.BossDamaged();
        }
    }
}
