/*
 * Implements the player's special shots behind one contract: Setup starts a shot at a position,
 * Update and Draw run each frame, Reset stops it, and Clear releases its sprites. Update and Draw
 * do nothing until Setup has set the active flag. FireWave and GastShield hand their sprite to the
 * FireWave method of ten enemy attack factories every active frame. IceSpike sends one spike at
 * each boss and calls a freeze callback when the spikes arrive. Empty is a no-op for phoenixes
 * without a special shot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.AirStrike;
using PhoenixForce.Source.GameScene.BossClasses;
using PhoenixForce.Source.GameScene.FrogAttacks;
using PhoenixForce.Source.GameScene.GasBomb;
using PhoenixForce.Source.GameScene.MagicChain;
using PhoenixForce.Source.GameScene.SnakeSpit;
using System;
using System.Collections.Generic;

namespace PhoenixForce.Source.GameScene.PlayerClasses.SpecialShots {
    /// <summary>
    /// Each subclass keeps its own active flag, so calling Update or Draw on an idle shot costs
    /// nothing.
    /// </summary>
    abstract class SpecialShot {
        public abstract void Setup(Vector2 position);
        public abstract void Update(float deltaSeconds);
        public abstract void Reset();
        public abstract void Draw(float deltaSeconds);
        public abstract void Clear();
    }

    /// <summary>
    /// Every method is empty, so callers can hold a SpecialShot without checking for null.
    /// </summary>
    class Empty : SpecialShot {
        public override void Setup(Vector2 position) {
        }

        public override void Update(float deltaSeconds) {
        }

        public override void Reset() {
        }

        public override void Draw(float deltaSeconds) {
        }

        public override void Clear() {
        }
    }

    class FireWave : SpecialShot {
        private SpriteAnimated sprite;
        private Vector2 speed;
        private bool active;

        public FireWave() {
            sprite = new SpriteAnimated("Player/fireWave", Vector2.Zero, 1, 1);
            sprite.CreateHitBox(1.2f);
            sprite.RegisterAnimation(1, 0, 12, 30, true);

            // Negative Y moves up the screen; at 300 units per second a wave starting at Y 800
            // reaches -100 after 3 seconds.
            speed = new Vector2(0f, -300f);

            active = false;

            SoundManager.Load("Player/firewave");
        }

        public override void Setup(Vector2 position) {
            sprite.position = position;
            sprite.Play(1, true, null);

            active = true;

            SoundManager.Play("Player/firewave");
        }

        public override void Update(float deltaSeconds) {
            if (active) {
                sprite.position += speed * deltaSeconds;

                // The same sprite goes to all ten factories every frame while the wave travels.
                EnemyBulletFactory.FireWave(sprite);
                EnemyLaserFactory.FireWave(sprite);
                AirStrikeFactory.FireWave(sprite);
                MagicChainFactory.FireWave(sprite);
                GasBombFactory.FireWave(sprite);
                FlailFactory.FireWave(sprite);
                TongueAttack.FireWave(sprite);
                SpitFactory.FireWave(sprite);
                BossShieldFactory.FireWave(sprite);
                QuickEnemyBulletMachine.FireWave(sprite);
                // The wave stops once it is above the screen, so only Setup can start it again.
                if(sprite.position.Y <= -100)
                    active = false;
            }
        }

        public override void Reset() {
            active = false;
            // Parking the sprite at Y -100 keeps it in the same place Update would stop it.
            sprite.position.Y = -100;
        }

        public override void Draw(float deltaSeconds) {
            if(active)
                sprite.Draw(deltaSeconds);
        }

        public override void Clear() {
            sprite = sprite.Clear();
        }
    }

    class GastShield : SpecialShot {
        private SpriteAnimated sprite;
        private bool active;
        private Player player;

        private float duration;
        private float flashMoment;
        private bool flashStatus;

        public GastShield(Player player) {
            sprite = new SpriteAnimated("Player/shield", Vector2.Zero, 1, 1);
            sprite.CreateHitBox(1.0f);
            sprite.RegisterAnimation(1, 0, 27, 30, true);

            active = false;

            SoundManager.Load("Player/gastShield");

            this.player = player;
        }

        public override void Setup(Vector2 position) {
            sprite.position = position;
            sprite.Play(1, true, null);

            active = true;

            // The shield starts at scale 0 so that Update can grow it.
            sprite.SetScale(0f);
            sprite.RemoveEffect();

            SoundManager.Play("Player/gastShield", 1.8f);

            // Both timers count down together, so the blink starts after 3 seconds, one second
            // before duration reaches zero.
            flashMoment = 3f;
            duration = 4f;
            flashStatus = false;
        }

        public override void Update(float deltaSeconds) {
            if (active) {
                // Each frame closes 10 * deltaSeconds of the gap to scale 1; at 60 frames per
                // second the scale goes 0, 0.167, 0.306 and so on.
                sprite.SetScale(sprite.GetScale().X + (1f - sprite.GetScale().X) * deltaSeconds * 10f);
                // The shield is moved to the player every frame, so it follows every move.
                sprite.position = player.GetPosition();

                EnemyBulletFactory.FireWave(sprite);
                EnemyLaserFactory.FireWave(sprite);
                AirStrikeFactory.FireWave(sprite);
                MagicChainFactory.FireWave(sprite);
                GasBombFactory.FireWave(sprite);
                FlailFactory.FireWave(sprite);
                TongueAttack.FireWave(sprite);
                SpitFactory.FireWave(sprite);
                BossShieldFactory.FireWave(sprite);
                QuickEnemyBulletMachine.FireWave(sprite);

                duration -= deltaSeconds;
                flashMoment -= deltaSeconds;

                // flashStatus makes sure the blink effect starts only once per activation.
                if (flashMoment <= 0f && !flashStatus) {
                    sprite.StartBlinkEffect(2f);
                    flashStatus = true;
                }

                if(duration < 0f) {
                    // Once duration is negative the shield shrinks linearly: at -0.25 the scale is
                    // 0.5, and at -0.5 it reaches 0 and the shield turns off.
                    sprite.SetScale(1f + duration * 2f);
                    if(duration <= -0.5f) {
                        active = false;
                    }
                }
            }
        }

        public override void Reset() {
            active = false;
            sprite.position.Y = -100;
        }

        public override void Draw(float deltaSeconds) {
            if (active) {

                sprite.Draw(deltaSeconds);
                // The blink effect advances only in Draw, so it moves on only while the shield is
                // drawn.
                sprite.UpdateEffect(deltaSeconds);
            }
        }

        public override void Clear() {
            sprite = sprite.Clear();
        }
    }
    
    class IceSpike : SpecialShot {
        private List<SpriteAnimated> sprites;
        private bool active;
        private float progress;
        private Action freezeAll;

        private int nSpikes;
        private List<Boss> targets;
        private Vector2 startPoint;

        /// <summary>
        /// nBosses fixes how many spike sprites exist; Setup uses one sprite per live boss, so this
        /// count must be at least the number of live bosses.
        /// </summary>
        public IceSpike(Action freezeFunction, int nBosses) {
            freezeAll = freezeFunction;

            sprites = new List<SpriteAnimated>();

            for (int i = 0; i < nBosses; i++) {
                sprites.Add(new SpriteAnimated("Player/iceSpike", Vector2.Zero, 1, 1));
                sprites[i].RegisterAnimation(1, 0, 7, 30, true);
                sprites[i].Play(1, true, null);
            }

            progress = 0f;

            active = false;

            SoundManager.Load("Player/iceSpike");
            SoundManager.Load("Player/freezing");
        }

        public override void Setup(Vector2 position) {
            startPoint = position;

            targets = new List<Boss>();
            // Targets are taken once, at Setup: only bosses that are alive and not burning get a
            // spike.
            foreach (Boss boss in BossMaker.bosses)
                if (boss.alive && !boss.burning)
                    targets.Add(boss);

            nSpikes = targets.Count;

            for (int i = 0; i < nSpikes; i++) {
                sprites[i].position = position;
                sprites[i].CreateHitBox(1.0f);
            }

            active = true;
            progress = 0f;

            // With no targets no sound plays, and the next Update turns the shot off.
            if(nSpikes > 0)
                SoundManager.Play("Player/iceSpike");
        }

        private float calcDist(Vector2 a, int i) {
            return (a - sprites[i].position).Length();
        }

        public override void Update(float deltaSeconds) {
            if (active) {
                if (nSpikes > 0) {
                    for (int i = 0; i < nSpikes; i++) {

                        // Each spike sits on the straight line from startPoint to its target's
                        // current center, at fraction progress of the way, so it follows a moving
                        // boss.
                        Vector2 diff = targets[i].GetCenter() - startPoint;

                        sprites[i].position = startPoint + diff * progress;
                        // speed keeps the full offset for the particle trail; diff is normalized
                        // and scaled, but only its direction is used for the rotation.
                        Vector2 speed = diff;
                        diff.Normalize();

                        diff *= 30f;

                        EnemyBulletFactory.FireWave(sprites[i]);
                        EnemyLaserFactory.FireWave(sprites[i]);
                        AirStrikeFactory.FireWave(sprites[i]);
                        MagicChainFactory.FireWave(sprites[i]);
                        GasBombFactory.FireWave(sprites[i]);
                        FlailFactory.FireWave(sprites[i]);
                        TongueAttack.FireWave(sprites[i]);
                        SpitFactory.FireWave(sprites[i]);
                        BossShieldFactory.FireWave(sprites[i]);
                        QuickEnemyBulletMachine.FireWave(sprites[i]);
                        
                        // The trail particles move back toward startPoint at 1/60 of the offset
                        // per unit of their speed.
                        ParticlesMachine.Create(1, sprites[i].position, -speed / 60f);

                        // Atan2 gives the angle of the direction from the +X axis; a quarter turn
                        // is added to it.
                        sprites[i].rotation = (float)Math.Atan2(diff.Y, diff.X) + (float)Math.PI / 2;


                    }

                    // At 2.5 per second progress passes 0.95 after 0.38 seconds, so the spikes
                    // stop about 95% of the way to their targets.
                    progress += deltaSeconds * 2.5f;
                    if (progress >= 0.95f) {
                        freezeAll();
                        active = false;

                        SoundManager.Play("Player/freezing");

                        // Each spike bursts into 20 particles; the angle is a whole number from 0
                        // to 29 radians, and the speed is 3 + (int)(2 * k / 10) for k from 0 to 9,
                        // so it is 3 for k up to 4 and 4 for k of 5 or more.
                        for (int j = 0; j < nSpikes; j++) {
                            for (int i = 0; i < 20; i++) {
                                float rand = Auxiliar.rand.Next(30);
                                float speed = 3 + (int)(2 * (Auxiliar.rand.Next(10) / 10f));
                                ParticlesMachine.Create(Player.ParticleID, sprites[j].position, new Vector2(speed * (float)Math.Cos((float)rand), speed * (float)Math.Sin((float)rand)));
                            }
                        }
                    }
                }
                else active = false;
            }
        }

        public override void Reset() {
            active = false;
        }

        public override void Draw(float deltaSeconds) {
            if(active) {
                for (int i = 0; i < nSpikes; i++) {
                    sprites[i].Draw(deltaSeconds);
                }
            }
        }

        /// <summary>
        /// Clear empties the sprite list and drops the callback and targets, so Setup cannot be
        /// used after it.
        /// </summary>
        public override void Clear() {
            for(int i = 0; i < sprites.Count; i++) {
                sprites[i].Clear();
            }

            sprites.Clear();

            freezeAll = null;
            targets = null;
        }
    }
}
