/*
 * Enemy projectile sprite that moves in a straight line and uses the valid field to mark itself
 * for removal. The bullet is built with SetupSprite, directly or through the second constructor,
 * and then armed with QuickSetup, which places it, turns it to face its velocity and sizes a hit
 * box to that heading. Each Update either moves the bullet or, after Burn, waits for its X scale
 * to fall to 0.1 or below before clearing valid.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.Basics;

namespace PhoenixForce.Source
{
    public class EnemyBullet : SpriteAnimated
    {
        public Vector2 speed;
        /// <summary>
        /// valid is set by QuickSetup and cleared in Update. burned switches Update from moving the
        /// bullet to watching its scale.
        /// </summary>
        public bool valid,burned;

        public EnemyBullet()
        { 
        }

        public EnemyBullet(String textureType, Dictionary<int, SpriteAnimated.Animation> animations)
        {
            SetupSprite(textureType, animations);
        }

        public EnemyBullet SetupSprite(String textureName, Dictionary<int, SpriteAnimated.Animation> animations)
        {
            LateSetup(textureName, animations, 1, 1);
            return this;
        }

        public EnemyBullet QuickSetup(Vector2 position, Vector2 speed, int graphicID = 0)
        {
            Play(graphicID, true);
            this.position = position;
            // Rotation follows the velocity. A zero speed gives Atan2(0, 0) = 0.
            this.rotation = (float)Math.Atan2(speed.Y, speed.X);
            Vector2 normSpeed = speed;
            // A zero vector cannot be normalized, so (0,1) is used for hit box sizing only;
            // this.speed still gets the zero vector.
            if(speed==Vector2.Zero)
            {
                normSpeed.Y = 1;
            }
            normSpeed.Normalize();
            normSpeed.X = Math.Abs(normSpeed.X);
            normSpeed.Y = Math.Abs(normSpeed.Y);
            // The hit box blends two aspect-scaled sizes by heading. With halfWidth 10 and
            // halfHeight 20, cteY = 1.4 and cteX = 0.35. Moving along X, normSpeed is (1,0), so
            // the arguments are (0.35, 1.4); moving along Y they swap.
            float cteY = (float)halfHeight / halfWidth * 0.7f;
            float cteX = (float)halfWidth / halfHeight * 0.7f;
            CreateHitBox(cteY * normSpeed.Y + cteX * normSpeed.X, cteY * normSpeed.X + cteX * normSpeed.Y);
            this.speed = speed;
            this.valid = true;
            return this;
        }


        public void SetRotation(float radian)
        {
            this.rotation = radian;
        }

        public virtual void Update(float deltaSeconds)
        {
            if(!burned)
            {
                this.position += this.speed * deltaSeconds;

                // Bullets stay valid up to 20 units past any screen edge.
                if (position.X > Auxiliar.SCREEN_WIDTH + 20 || position.X < -20 || position.Y > Auxiliar.SCREEN_HEIGHT + 20 || position.Y < -20)
                {
                    valid = false;
                }
            }
            else
            {
                // A burned bullet no longer moves. It turns invalid only once its X scale reaches
                // 0.1 or less.
                if(GetScale().X<=0.1f)
                {
                    valid = false;
                }
            }
        }

        public void Burn()
        {
            // The guard starts the effect only on the first Burn call.
            if(!burned)
            {
                StartBurningEffect(3);
                burned = true;
            }
        }

        private void Invalidate()
        {
            valid = false;
        }
    }
}
