/*
 * Bounces an enemy bullet between margins 30 units in from each side of the screen: after the base
 * update, rotation is held at zero and the horizontal speed flips whenever the bullet crosses a
 * margin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
    class ZigZag : EnemyBullet
    {
        public static float baseSpeed = 160.0f;
        public static int ID = 0x1000;

        public override void Update(float deltaSeconds)
        {
            base.Update(deltaSeconds);
            SetRotation(0.0f);
            // Clamping back to the margin before flipping stops the bullet from flipping again on
            // the next frame while it is still outside.
            if (position.X > Auxiliar.SCREEN_WIDTH - 30)
            {
                position.X = Auxiliar.SCREEN_WIDTH - 30;
                speed.X = -speed.X;
            }
            else if (position.X < 30)
            {
                position.X = 30;
                speed.X = -speed.X;
            }
        }
    }
}
