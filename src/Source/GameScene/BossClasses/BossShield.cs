/*
 * A falling shield sprite tied to a boss, or placed at a point as a slowdown field. Type 0 follows
 * its boss for DELAY_ATTACK seconds, shakes, then drops with growing speed; type 1 drops at a
 * constant speed from the start. Player bullets wear its durability down through three damage
 * stages, each with a frame, sound and particle change, while a fire wave breaks it at once. It
 * sets valid to false when broken, off screen or scaled to zero, and BossShieldFactory then
 * removes it.
 */
using System;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses
{
    class BossShield:SpriteAnimated
    {
        /// <summary>
        /// Durability thresholds for the type-0 stages. Durability starts at 900, so stage 1 is
        /// reached after 300 damage and stage 2 after 600.
        /// </summary>
        const float DAMAGE_LEVEL_2 = 300;
        const float DAMAGE_LEVEL_1 = 500 + 100;
        const float DELAY_ATTACK = 1.6f;
        int bossIndex;
        float durabilityLeft;
        int currentDamageLevel;
        float timeBeforeAttack;
        float ySpeed;
        public bool valid;
        float relativeYPosToBoss;
        float alpha;

        float xShakeEffect;

        int type;
        float fallingSpeed;
        public BossShield(int bossIndex, int type):base("EnemyBullets/bossShield", Vector2.Zero, 1, 1)
        {
            this.type = type;
            this.bossIndex = bossIndex;
            durabilityLeft = 900;
            CreateHitBox(1f);
            valid = true;
           
            // xShakeEffect is still 0, so the sine term is 0. The shield starts at the boss's
            // center X, 30 pixels plus the body's half height below its center.
            Vector2 p = BossMaker.GetBoss(bossIndex).GetCenter();
            relativeYPosToBoss = 30 + BossMaker.GetBoss(bossIndex).body.halfHeight;
            position.X = p.X + (float)Math.Sin(xShakeEffect*5)*5f;
            position.Y = p.Y + relativeYPosToBoss;
            alpha = 0;
            // Type 0 waits DELAY_ATTACK and then accelerates at 1400 pixels per second squared;
            // type 1 starts falling at once at 150 per second on frame 3.
            if (type == 0)
            {
                fallingSpeed = 1400;
                timeBeforeAttack = DELAY_ATTACK;
            }
            else
            {
                fallingSpeed = 150;
                timeBeforeAttack = 0;
                GotoAndStop(3);
            }
        }
        
        //Slowdown field
        public BossShield(Vector2 position):base("EnemyBullets/bossShield", Vector2.Zero, 1, 1)
        {
            // Always type 1. bossIndex stays 0 but is never read: timeBeforeAttack is 0, so Update
            // never follows a boss.
            type = 1;
            durabilityLeft = 900;
            CreateHitBox(1f);
            valid = true;

            this.position = position;
            alpha = 0;
            fallingSpeed = 100;
            timeBeforeAttack = 0;
            GotoAndStop(3);
            
        }
        public void Update(float deltaSeconds)
        {
            // Fades in at 4 per second, so it is fully opaque after 0.25 s.
            if (alpha < 1)
            {
                alpha += deltaSeconds*4f;
                color = Color.White*alpha;
            }
            if (timeBeforeAttack > 0)
            {
                Vector2 p = BossMaker.GetBoss(bossIndex).GetCenter();
                // During the last 0.6 s of the delay the shield stops tracking its boss and
                // jitters, adding sin(40t) pixels to X each frame.
                if (timeBeforeAttack < 0.6f)
                {
                    xShakeEffect += deltaSeconds;
                    position.X += (float)Math.Sin(xShakeEffect*40);
                }
                else
                {
                    position.X = p.X;
                    position.Y = p.Y + relativeYPosToBoss;
                }
                timeBeforeAttack -= deltaSeconds;
                
            }
            else
            {
                // Type 0 accelerates, so one second into the fall it moves at 1400 pixels per
                // second.
                if (type == 0)
                {
                    ySpeed += deltaSeconds*fallingSpeed;
                    position.Y += ySpeed*deltaSeconds;
                }
                else
                {
                    position.Y += fallingSpeed * deltaSeconds;
                }
                // Becomes invalid once it is 50 pixels below the screen bottom.
                if (position.Y > Auxiliar.SCREEN_HEIGHT + 50)
                {
                    valid = false;
                }
            }
            if (this.GetScale().X == 0)
            {
                valid = false;
            }
        }

        /// <summary>
        /// A hit damages the shield by the current player bullet damage and returns true.
        /// </summary>
        public bool CheckBulletCollision(float bulletX, float bulletY)
        {
            if (CheckCollision(bulletX, bulletY) && valid)
            {
                DamageShield(PlayerBulletFactory.damage);
                return true;
            }
            return false;
        }
        public bool CheckCollisionWithPlayer(SpriteAbstract player)
        {
            return CheckCollision(player);
        }

        /// <summary>
        /// Spreads 18 particles evenly across the shield's width with a random vertical offset from
        /// -15 to 14. Each particle moves outward at a tenth of its offset. halfWidth is recomputed
        /// from the texture when it is below 4.
        /// </summary>
        void Particles()
        {
            byte particleType;
            if (type == 0)
                particleType = 5;
            else
                particleType = 6;
            if (halfWidth < 4)
                halfWidth = (int)(texture.Width*Auxiliar.inverseScaleGraphic/2);
            
            for (int i = 0; i < 18; i++)
            {
                Vector2 tempPos = position + new Vector2(-halfWidth + halfWidth*i*2/18f, Auxiliar.rand.Next(-15,15));
                ParticlesMachine.Create(particleType, tempPos, (tempPos-position)/10);
            }
        }
        /// <summary>
        /// Each call advances at most one stage, so a single hit taking durability from 900 below 0
        /// only reaches stage 1, and later hits are needed. Type 0 with 100-damage hits: stage 1
        /// after 3 hits, stage 2 after 6, broken after 9. Type 1 takes 80% of the damage and uses
        /// frames 4 and 5; 100-damage hits reach its first threshold after 4 hits, leaving 580.
        /// </summary>
        public void DamageShield(float damage)
        {
            if (type == 0)
            {
                durabilityLeft -= damage;
                if (currentDamageLevel == 0)
                {
                    if (durabilityLeft <= DAMAGE_LEVEL_1)
                    {
                        currentDamageLevel = 1;
                        GotoAndStop(1 + type*3);
                        SoundManager.Play("Boss/rockShieldDamage", 2f, 0);
                        Particles();
                    }
                }
                else if (currentDamageLevel == 1)
                {
                    if (durabilityLeft <= DAMAGE_LEVEL_2)
                    {
                        currentDamageLevel = 2;
                        GotoAndStop(2 + type*3);
                        SoundManager.Play("Boss/rockShieldDamage", 2f, 0);
                        Particles();
                    }
                }
                else if (currentDamageLevel == 2)
                {
                    if (durabilityLeft <= 0)
                    {
                        valid = false;
                        SoundManager.Play("Boss/rockShieldBreaks", 1f, 0);
                        Particles();
                    }
                }
            }
            else
            {
                durabilityLeft -= damage*0.8f;
                if (currentDamageLevel == 0)
                {
                    if (durabilityLeft <= 600)
                    {
                        currentDamageLevel = 1;
                        GotoAndStop(1 + type * 3);
                        SoundManager.Play("Boss/rockShieldDamage", 2f, 0);
                        Particles();
                    }
                }
                else if (currentDamageLevel == 1)
                {
                    if (durabilityLeft <= 300)
                    {
                        currentDamageLevel = 2;
                        GotoAndStop(2 + type * 3);
                        SoundManager.Play("Boss/rockShieldDamage", 2f, 0);
                        Particles();
                    }
                }
                else if (currentDamageLevel == 2)
                {
                    if (durabilityLeft <= 0)
                    {
                        valid = false;
                        SoundManager.Play("Boss/rockShieldBreaks", 1f, 0);
                        Particles();
                    }
                }
            }
        }

        /// <summary>
        /// A fire wave touching a valid shield breaks it, whatever durability is left.
        /// </summary>
        public void FireWave(SpriteAbstract fireWave)
        {
            if (valid && CheckCollision(fireWave))
            {
                Particles();
                valid = false;
                SoundManager.Play("Boss/rockShieldBreaks", 1f, 0);
            }
        }
        public void Burn()
        {
            StartBurningEffect(3f);
        }
        /// <summary>
        /// Nothing is drawn and no effect is advanced once the shield is invalid.
        /// </summary>
        public void Draw(float deltaSeconds)
        {
            if (valid)
            {
                StaticDraw();
                UpdateEffect(deltaSeconds);
            }
        }
        public void Clear()
        {

        }
    }
}
