/*
 * Defines one snake-spit projectile as an animated sprite that carries its own velocity, type ID
 * and colour index. The constructor picks the frame range from the type and colour, and faces the
 * sprite along its velocity. SpitFactory drives it through Update, IsOutBounds and Burn. Burning
 * stops its movement, and SpitFactory's CheckCollision skips burning spits.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene;

namespace PhoenixForce.Source.GameScene.SnakeSpit
{
    class Spit : SpriteAnimated
    {
        public Vector2 speed;
        public int ID;
        public int graphicID;
        public bool burning;
        /// <summary>
        /// Frames come in blocks of 7 in the pack13 sheet. ID 0 uses block graphicID (graphicID 1
        /// gives frames 7–13), and ID 1 uses block 3 + 2·graphicID (graphicID 1 gives 35–41).
        /// </summary>
        public Spit(Vector2 origin, Vector2 speed, int ID, int graphicID)
            : base("EnemyBullets/pack13", origin, 1, 1)
        {
            this.graphicID = graphicID;
            if (ID == 0)
            {
                RegisterAnimation(0, graphicID * 7, graphicID * 7 + 6, 30);
            }
            else if (ID == 1)
            {
                RegisterAnimation(0, (3 + graphicID * 2) * 7, (3 + graphicID * 2) * 7 + 6, 30);
            }
            

            this.position = origin;
            this.CreateHitBox(0.8f);
            this.rotation = (float)Math.Atan2(speed.Y, speed.X);
            this.Play(0, true);
            this.speed = speed;
            this.ID = ID;
        }
        public bool IsOutBounds()
        {
            
            // A 20-pixel margin past any edge counts as out. So does a scale under 0.1, which lets
            // the factory remove a shrunken spit.
            if (position.X > Auxiliar.SCREEN_WIDTH + 20 || position.X < -20 || 
                position.Y > Auxiliar.SCREEN_HEIGHT + 20 || position.Y < -20 ||
                GetScale().X < 0.1)
            {
                return true;
            }

            return false;
        }
        public void Update(float deltaSeconds)
        {
            // A burning spit stays where it was hit.
            if (!burning)
            {
                position += speed * deltaSeconds;
            }
            
        }
        public void Burn()
        {
            // The guard keeps a repeated wave from restarting the effect.
            if (!burning)
            {
                burning = true;
                StartBurningEffect(3);
            }
        }
    }
}
