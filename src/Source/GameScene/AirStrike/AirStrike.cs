/*
 * Runs one boss air-strike projectile from launch to removal. Setup places it at a start point and
 * picks its behaviour from the type. Update then slides it toward the target, makes type 2 chase
 * the player, and counts down to a blast. Only the blast animation can hit the player, and the end
 * of that animation clears `valid`. Burn starts a shrinking effect that also ends in `valid` going
 * false, and the owning factory removes the strike on the next update.
 */
using System;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.AirStrike
{
    class AirStrike
    {
        SpriteAnimated sprite;
        float timer;
        Vector2 target;
        /// <summary>
        /// True while the strike is still flying toward its target; once it arrives, it stays in
        /// place unless it is a follower.
        /// </summary>
        bool launching;
        Vector2 dirToTarget;
        /// <summary>
        /// Distance still to cover during launch, reduced as each step is taken; a follower
        /// overwrites it with the live distance to the player.
        /// </summary>
        float distToTarget;

        const float SPEED = 6;
        const float SPEED_FOLLOWER = 120;

        Int32 blastAnimation;

        public Boolean valid = false;
        Boolean touchable, follower, bomb, burned;
        int bossIndex;

        public AirStrike()
        {
            sprite = new SpriteAnimated("EnemyBullets/pack2", Vector2.Zero, 1, 1);
            sprite.CreateHitBox(0.7f, 0.65f);
            // The blast animations use ids 11 to 13 so that Setup can derive each one as type +
            // 10; the flight animations 1 to 3 are keyed by the type itself.
            sprite.RegisterAnimation(11, 0, 12, 30, false, 0);
            sprite.RegisterAnimation(12, 13, 25, 30, false, 0);
            sprite.RegisterAnimation(13, 26, 38, 30, false, 0);

            sprite.RegisterAnimation(1, 39, 43, 30, true, 0);
            sprite.RegisterAnimation(2, 44, 48, 30, true, 0);
            sprite.RegisterAnimation(3, 49, 53, 30, true, 0);
        }

        /// <summary>
        /// Returns this so the factory can build and set up a strike in one expression.
        /// </summary>
        public AirStrike Setup(int bossIndex, Vector2 startPoint, Vector2 target, Int32 type, float delay)
        {
            this.bossIndex = bossIndex;
            valid = true;
            launching = true;
            touchable = false;
            burned = false;

            sprite.position = startPoint;
            sprite.Play(type, true, null);
            // Removing any effect and restoring scale 1 matters because the burn path ends on a
            // shrunk sprite.
            sprite.RemoveEffect();
            sprite.SetScale(1);

            blastAnimation = type + 10;

            // The timer runs down during flight as well, so the blast fires 0.75 s plus the delay
            // after Setup, whether or not the strike has reached the target.
            timer = 0.75f + delay;

            this.target = target;

            this.dirToTarget = target - startPoint;
            this.distToTarget = dirToTarget.Length();
            this.dirToTarget.Normalize();


            switch (type)
            {
                case 1:
                    follower = false;
                    bomb = false;
                    break;
                case 2:
                    bomb = false;
                    follower = true;
                    break;
                case 3:
                    bomb = true;
                    follower = false;
                    break;
            }
           
            return this;
        }

        public void Update(float deltaSeconds)
        {
            if (!valid)
                return;

            // While burning, the only thing Update does is wait for the scale to reach 0.1 or
            // below. Draw is where the sprite effect is advanced.
            if (burned)
            {
                //burning!
                if (sprite.GetScale().X <= 0.1f)
                    Invalidate();

                return;
            }

            if (!touchable)
            {
                if (launching)
                {
                    
                    // The step is proportional to the remaining distance, so the strike eases in.
                    // For example, at 60 fps Stepper is 6 × 1/60 × dist = 10% of what remains. 200
                    // becomes 180, then 162, and so on, until the remainder is 15 or less.
                    float Stepper = SPEED * deltaSeconds * distToTarget;

                    if (distToTarget > 15)
                    {
                        Vector2 step = dirToTarget * Stepper;
                        sprite.position += step;

                        distToTarget -= Stepper;
                    }
                    else
                    {
                        launching = false;
                    }
                    
                }

                else if(follower == true)
                {
                    Vector2 deltaFollower = EnemyBulletFactory.playerRef.GetPosition() - this.sprite.position;
                    distToTarget = deltaFollower.Length();
                    float FollowerStepper = SPEED_FOLLOWER * deltaSeconds;

                     // If the player is within one step (120 × 1/60 = 2 units at 60 fps), the
                     // strike snaps onto them so it does not overshoot.
                     if (distToTarget > FollowerStepper)
                    {
                        deltaFollower.Normalize();
                        sprite.position += deltaFollower * FollowerStepper; 
                    }
                    else
                    {
                        sprite.position = EnemyBulletFactory.playerRef.GetPosition();
                    }
                }
                timer -= deltaSeconds;
                if (timer <= 0)
                {
                    // Becoming touchable also stops all further movement and timer updates,
                    // because everything else sits under !touchable. Invalidate runs when the
                    // blast animation finishes.
                    touchable = true;
                    sprite.Play(blastAnimation, true, Invalidate);
                    SoundManager.Play("Boss/2attackB", 1, 0);
                    if (bomb == true)
                    {
                        EnemyBulletFactory.BombExplosion_2(bossIndex, sprite.position); 
                    }
                }

            }   
        }

        public void FireWave(SpriteAbstract fireWave)
        {
            if (this.sprite.CheckCollision(fireWave))
                this.Burn();
        }

        public void Burn()
        {
            burned = true;
            sprite.StartBurningEffect(3);
        }

        public void Draw(float deltaSeconds)
        {
            sprite.UpdateEffect(deltaSeconds);
            sprite.Draw(deltaSeconds);
        }

        public void Clear()
        {
            sprite = sprite.Clear();
        }

        private void Invalidate()
        {
            valid = false;
            touchable = false;
        }

        public Boolean CheckCollision(SpriteAbstract other)
        {
            // A strike hurts only while its blast is playing, and never once it is burning.
            return this.touchable && !this.burned && sprite.CheckCollision(other);
        }
    }
}
