/*
 * Swings one spiked ball on a chain from the boss's centre. Setup records which side the swing
 * starts on and sets the swing radius to the player's vertical distance from the boss centre.
 * Update then advances the angle from 0 to π, so the ball traces a circle of half that radius
 * passing through the centre, and the flail becomes invalid at π. For IDs other than 0, the chain
 * snaps at a random break angle and the ball flies on in a straight line. The static boss must be
 * set before Setup, because Update and Draw read it every frame.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;

namespace PhoenixForce.Source.GameScene.FrogAttacks
{
    class Flail
    {
        private SpriteAnimated spikeBall;

        private float angle;
        private float radius;
        private float targetRadius;
        public bool valid = true;
        public static int lastSide = 1;
        private bool burned;
        private Texture2D superChain;
        private Rectangle superChainRect;
        private int xReflex;
        public static BossClasses.Boss boss;
        private Vector2 ballSpeed;
        private bool broken;
        private int ID;
        private float breakAngle;
        private float sin;
        private float cos;
        private Vector2 oldPosition;

        public Flail()
        {
            spikeBall = new SpriteAnimated("EnemyBullets/pack10", Vector2.Zero, 1, 1);
            spikeBall.CreateHitBox(0.8f);
        }

        public Flail Setup(int ID = 0)
        {
            this.ID = ID;
            if (ID == 0)
            {
                superChain = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>("EnemyBullets/superChain");
            }
            else
            {
                superChain = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>("EnemyBullets/superChain2");
                // The break angle is π/2 plus rand.Next(-5, 5) tenths of a radian.
                breakAngle = (float) (Math.PI / 2.0f) + (float) (Auxiliar.rand.Next(-5, 5) / 10.0f);
            }
            superChainRect = new Rectangle(0, 0, 0, superChain.Height);
            spikeBall.GotoAndStop(ID);
            spikeBall.position = boss.GetGunPosition(0);
            Vector2 diference = EnemyBulletFactory.playerRef.GetPosition() - boss.GetCenter();
            // The swing radius is the player's vertical distance from the boss centre, taken once
            // at setup.
            targetRadius = Math.Abs(diference.Y);
            // xReflex mirrors the swing, so a ball starting on the left half of the screen swings
            // the opposite way to one starting on the right.
            if (spikeBall.position.X < Auxiliar.SCREEN_WIDTH / 2.0f)
            {
                xReflex = 1;
            }
            else
            {
                xReflex = -1;
            }
            return this;
        }

        public void Update(float deltaSeconds)
        {
            if (burned)
            {
                if (spikeBall.GetScale().X <= 0.1f)
                {
                    Invalidate();
                }
                return;
            }
            // A step of 400 / targetRadius radians per second keeps the ball moving at 400 units
            // per second along its path whatever the radius. A radius of 200 gives 2 rad/s, so the
            // swing to π lasts about 1.57 seconds.
            angle += deltaSeconds * 400.0f / targetRadius;
            sin = (float) Math.Sin(angle);
            cos = (float) Math.Cos(angle);
            // The offset sin·R·(cos, sin) lies on a circle of diameter R through the centre; at
            // π/2 the ball is R straight below the centre.
            radius = sin * targetRadius;

            if (!broken)
            {
                spikeBall.position = boss.GetCenter() + new Vector2(cos * xReflex, sin) * radius;
                if (ID != 0)
                {
                    if (angle >= breakAngle)
                    {
                        SoundManager.Play("EnemyBullets/chainBreak");
                        broken = true;
                        // The last frame's velocity, doubled, becomes the ball's free-flight
                        // speed.
                        ballSpeed = 2.0f * (spikeBall.position - oldPosition) / deltaSeconds;
                    }
                }
            }
            else
            {
                spikeBall.position += ballSpeed * deltaSeconds;
                // A broken ball spins in proportion to its horizontal speed.
                spikeBall.rotation += (-ballSpeed.X * deltaSeconds) / 220.0f;
            }
            // oldPosition is stored every frame so that the break can measure the last step.
            oldPosition = spikeBall.position;

            // The swing ends at π whether the ball is attached or broken.
            if (angle >= Math.PI)
            {
                valid = false;
            }
        }

        public void FireWave(SpriteAbstract fireWave)
        {
            if (spikeBall.CheckCollision(fireWave))
            {
                Burn();
            }
        }

        public void Burn()
        {
            burned = true;
            spikeBall.StartBurningEffect(3.0f);
        }

        private void Invalidate()
        {
            valid = false;
        }

        public bool CheckCollision(Player player)
        {
            // A circle test using the player's hitWidth plus the ball's hitHeight; a burned ball
            // never hits.
            if ((player.GetPosition() - spikeBall.position).Length() < player.sprite.hitWidth + spikeBall.hitHeight && !burned)
            {
                return true;
            }
            return false;
        }

        public void Draw(float deltaSeconds)
        {
            // The ball's effect is advanced here, so Update's burn check depends on Draw being
            // called.
            spikeBall.UpdateEffect(deltaSeconds);

            Vector2  
            diference = spikeBall.position - boss.GetCenter();
            float ang;
            if (xReflex == 1)
            {
                // For either side, ang points from the ball back to the boss centre; with xReflex
                // 1 it equals angle − π.
                ang = -((float) Math.PI - angle);
            }
            else
            {
                ang = -angle;
            }
            float chainLength = Math.Min(diference.Length(), superChain.Width);
            // The chain is drawn at the attached ball position and spans radius back to the
            // centre, converted to screen pixels by Auxiliar.scale. It keeps following the swing
            // even after the ball breaks off.
            superChainRect.Width = (int)(radius * Auxiliar.scale);
            SpriteBatch spriteBatch = ResourceManager.ResourceManager.Instance.SpriteBatch;
            spriteBatch.Draw(superChain, (boss.GetCenter() + new Vector2(cos * xReflex, sin) * radius) * Auxiliar.scale, superChainRect, spikeBall.color,
                         ang, new Vector2(0, superChain.Height / 2),
                 spikeBall.GetScale(), SpriteEffects.None, 0.0f);

            // The ball is not drawn once it is more than half its width past either side of the
            // screen.
            if (spikeBall.position.X > -spikeBall.halfWidth && spikeBall.position.X < Auxiliar.SCREEN_WIDTH + spikeBall.halfWidth)
            {
                spikeBall.StaticDraw();
            }
            if (!broken)
            {
                // An attached ball is turned to face along the chain; a broken one keeps the spin
                // set in Update.
                spikeBall.rotation = ang;
            }
        }

        public void Clear()
        {
            spikeBall = spikeBall.Clear();
            superChain = null;
        }
    }
}
