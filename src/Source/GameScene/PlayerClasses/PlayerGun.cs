/*
 * Drives the player's firing for a given phoenix type. The constructor picks front bullet count,
 * homing, bullet speed, damage and fire rate, scales the rate by the phoenix level, and pushes
 * damage and speed into the static PlayerBulletFactory, so the most recently built gun sets them.
 * Load, called each frame, builds up fractional shots. Each whole shot fires a front spread and,
 * with homing level 2, two homing bullets aimed at a boss chosen by HP or horizontal distance.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.PlayerClasses
{
    class PlayerGun
    {

        //Feito para gerar apenas fogo e homing.

        //Guns dele básicas:
        float loadSpeed;
        /// <summary>
        /// This accumulates volleys; each whole unit fires one volley, and the fractional part
        /// carries over to the next frame.
        /// </summary>
        float loading;
        int frontLevel;
        float speedModule = 700;
        int homingLevel;
        Player player;
        int[] bossOrder;
        float damage;

        public PlayerGun(Player player, int phoenix)
        {
            bossOrder = new int[4]{ -1, -1, -1, -1 };

            this.player = player;
            damage = 10;
            
            // Any other phoenix value leaves loadSpeed, frontLevel and homingLevel at 0, so Load
            // never fires.
            switch (phoenix)
            {
                //"Lightning mode"
                case 1:
                    this.frontLevel = 3;
                    homingLevel = 2;
                    speedModule = 900;
                    loadSpeed = 8;
                    break;
                //"Xtreme Damage"
                case 2:
                    this.frontLevel = 3;
                    homingLevel = 2;
                    loadSpeed = 8;
                    break;
                //"Supersonic Rate of fire"
                case 3:
                    this.frontLevel = 3;
                    homingLevel = 2;
                    speedModule = 1400;
                    // This works out to 8 / 3 ≈ 2.67 damage per bullet, at three times the base
                    // rate (24 volleys per second before level scaling).
                    this.damage = (3 / 3.0f)*8 / 3;
                    loadSpeed = 8*3;
                    break;
                //"Extreme Super Damage"
                case 4:
                    frontLevel = 0;
                    homingLevel = 2;
                    speedModule = 500;
                    // This works out to 27.5 damage per bullet with no front bullets, so only the
                    // homing pair fires.
                    this.damage = (3 / 3.0f) * 10 * 11/4;
                    loadSpeed = 8;
                    break;
                //"2x Lightning"
                case 5:
                    frontLevel = 3;
                    homingLevel = 2;
                    loadSpeed = 8;
                    break;
            
            }
            // The phoenix level factor scales the fire rate, not the per-bullet damage.
            loadSpeed *= PhoenixLevelManager.GetDamage(phoenix, false);
            
            SetDamage();
            PlayerBulletFactory.Setup(speedModule);
        }

        public void SetDamage()
        {
            PlayerBulletFactory.damage = this.damage;
        }

        public PlayerGun Clear()
        {
            this.player = null;
            return null;
        }

        public void Load(float deltaSeconds)
        {
                // With loadSpeed 8 at 0.016 s, this adds 0.128 per frame, so a volley fires about
                // every 8 frames; the while loop fires several volleys after a long frame.
                loading += deltaSeconds * loadSpeed;
                while(loading >= 1)
                {
                    loading--;
                    FireFront();
                    if (homingLevel == 2)
                    {
                        FireDoubleHoming();
                    }
                    
                }
        }

        void FireHoaming(Vector2 position, Vector2 speed)
        {
           // The starting target is the first alive, non-burning boss; the loop stops one short of
           // the end, so it falls back to the last index.
           int p = 0;
           for(; p < BossMaker.bosses.Count - 1; p++)
           {
               if (BossMaker.bosses[p].alive && !BossMaker.bosses[p].burning)
                   break;
           }
           
           // With more than two bosses, the target is the alive, non-burning boss with the lowest
           // HP fraction; otherwise it is the one horizontally closest to the muzzle.
           if (BossMaker.bosses.Count > 2)
           {
               for (int o = 1; o < BossMaker.bosses.Count; o++)
                   if (BossMaker.bosses[p].PercentHPLeft() > BossMaker.bosses[o].PercentHPLeft() && BossMaker.bosses[o].alive && !BossMaker.bosses[o].burning)
                       p = o;
           }
           else
           {
               for (int o = 1; o < BossMaker.bosses.Count; o++)
               {
                   if (calcDist(BossMaker.bosses[p].GetCenter(), position) > calcDist(BossMaker.bosses[o].GetCenter(), position) && BossMaker.bosses[o].alive && !BossMaker.bosses[o].burning)
                       p = o;
               }

           }
            PlayerBulletFactory.CreateFollower(position, p, speed);
        }

        void FireDoubleHoming()
        {
            // Both muzzles sit 22 px to either side of the player; their directions share the same
            // upward-pointing angle, with X mirrored so the two shots fan outward.
            FireHoaming(player.GetPosition() + new Vector2(22, 10), new Vector2((float)Math.Cos(-1.4207963645458221), (float)Math.Sin(-1.4207963645458221)) * this.speedModule);
            FireHoaming(player.GetPosition() + new Vector2(-22, 10), new Vector2(-(float)Math.Cos(-1.4207963645458221), (float)Math.Sin(-1.4207963645458221))*this.speedModule);
        }

        /// <summary>
        /// Only the squared horizontal gap is returned; it is enough for comparing which boss is
        /// closer.
        /// </summary>
        float calcDist(Vector2 a, Vector2 b)
        {
            float dist = a.X - b.X;
            return dist * dist;
        }

        void FireFront()
        {
            float first = -32;
            // The front bullets spread evenly across 64 px. With frontLevel 3, step is 16, giving
            // X offsets of −16, 0 and 16. With frontLevel 0 the loop fires nothing.
            float step = -2*first/ (frontLevel + 1);
            Vector2 initialFirePosition = player.GetPosition() + new Vector2(first, -12);

            float middle = (frontLevel + 1)/2.0f; 
            for (int i = 1; i <= frontLevel; i++)
            {
                initialFirePosition.X += step;
                // The Y offset is |i − middle| × 12; with three bullets this gives 12, 0, 12, so
                // the centre bullet starts furthest forward.
                PlayerBulletFactory.CreateBasic(initialFirePosition + new Vector2(0, (float)Math.Abs((i-middle) * 12)));
            }
        }

    }
}
