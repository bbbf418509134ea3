/*
 * Owns the live list of snake spits and handles their movement, merging, bouncing, burning,
 * drawing and hits on the player. Update moves each spit, drops those out of bounds, and tests
 * every remaining pair. Same-type spits of different colours merge into quick bullets through
 * QuickEnemyBulletMachine, while same-type, same-colour pairs bounce apart. SetupFactory must run
 * first to create the list; ClearAll sets it back to null, and most methods do nothing while it is
 * null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene;
using PhoenixForce.Source.GameScene.FinalBosses;
using PhoenixForce.Source.GameScene.SnakeSpit;

namespace PhoenixForce.Source.GameScene.SnakeSpit
{
    public class SpitFactory
    {
        static List<Spit> list;
        static int bossIndex;
        /// <summary>
        /// This replaces the list, so any earlier spits are dropped without their Clear being
        /// called. It also loads and starts the spit sound.
        /// </summary>
        public static void SetupFactory(int index)
        {
            bossIndex = index;
            list = new List<Spit>();
            SoundManager.Load("EnemyBullets/spitMix");
            SoundManager.Play("EnemyBullets/spitMix", 0, 0);
        }
        public static void CreateSpit(Vector2 origin, Vector2 speed, int ID, int graphicID)
        {
            
            list.Add(new Spit(origin, speed, ID, graphicID));
        }
        static void RemoveSpit(int index)
        {
            list.RemoveAt(index);
            
        }
        public static void Update(float deltaSeconds)
        {
            if (list == null)
            {
                return;
            }
            // The loop runs from the end so that removals at i or above do not disturb unvisited
            // spits. The inner loop covers only j > i, so each pair is tested once.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Spit s = list[i];
                s.Update(deltaSeconds);
                if (s.IsOutBounds())
                {
                    RemoveSpit(i);
                    continue;
                }
                for (int j = list.Count - 1; j > i; j--)
                {
                    Spit s2 = list[j];
                    // Spits of different IDs never interact. Two spits interact once their centres
                    // are closer than 10 pixels.
                    if ((s.position - s2.position).Length() < 10 && s.ID == s2.ID)
                    {
                        if (s.graphicID != s2.graphicID)
                        {
                            switch (s.ID)
                            {
                                case 0:
                                    // Merges into one bullet at the midpoint carrying the summed
                                    // velocity. For example, (100, 0) plus (-50, 50) gives (50,
                                    // 50). Its graphic is boss 13, behaviour 0, variation 0.
                                    QuickEnemyBulletMachine.CreateQuickBullet((s.position + s2.position) / 2,
                                        s.speed + s2.speed, 0, 0, QuickEnemyBulletMachine.GetGraphicID(13, 0, 0));
                                    break;
                                case 1:
                                    // A random offset of 0 to 3.13 radians rotates a ring of six
                                    // bullets spaced π/3 apart at speed 300. k % 2 * 2 alternates
                                    // between behaviour 0 and 2 and their matching graphics.
                                    float offset = Auxiliar.rand.Next(314) / 100f;
                                    for (int k = 0; k < 6; k++)
                                    {
                                        float a = offset + k * 3.1415f / 3;
                                    QuickEnemyBulletMachine.CreateQuickBullet((s.position + s2.position) / 2,
                                        300 * new Vector2((float)Math.Cos(a), (float)Math.Sin(a)),0, k % 2 * 2 , QuickEnemyBulletMachine.GetGraphicID(13, k % 2 * 2, 1));
                                    }
                                    break;
                            }
                            // j is removed before i because j > i; removing i first would shift j
                            // to a different spit. The break is needed because index i no longer
                            // holds s.
                            RemoveSpit(j);
                            RemoveSpit(i);
                            SoundManager.Play("EnemyBullets/spitMix", 1, 0);
                            break;
                        }
                        
                        // diference of vector
                        Vector2 diff = s.position - s2.position;
                        // calculate the size of diff
                        float difflength = diff.Length();
                        // minimum translation distance
                        Vector2 mtd = diff * ((10 - difflength) / difflength);

                        // uniform mass
                        float im1 = 1.0f;
                        // For example, diff = (6, 0) gives mtd = (6, 0)·(4/6) = (4, 0). Each spit
                        // then moves 2 pixels apart, which restores a 10-pixel gap.
                        float im2 = 1.0f;

                        // push apart according to mass
                        s.position += mtd * im1 / (im1 + im2);
                        s2.position -= mtd * im2 / (im1 + im2);

                        // impact speed
                        Vector2 v = s.speed - s2.speed;

                        mtd.Normalize();

                        // vn is the relative speed along the contact normal. If it is positive,
                        // the spits are already separating and keep their velocities.
                        float vn = Vector2.Dot(v, mtd);
                        // if speed in one direction
                        if (vn > 0.0f){ continue; }

                        // calculete impulse
                        float impulseScale = (-2.0f * vn) / (im1 + im2);
                        // With equal masses the impulse is -vn along the normal, which swaps the
                        // normal components. For example, speeds (-50, 0) and (50, 0) become (50,
                        // 0) and (-50, 0).
                        Vector2 impulse = mtd * impulseScale;

                        //change speed
                        s.speed = s.speed + impulse * im1;
                        s2.speed = s2.speed - impulse * im2;
                    }
                }
            }
        }
        public static void FireWave(SpriteAbstract fireWave)
        {
            if (list == null)
            {
                return;
            }
            for (int i = list.Count-1; i >= 0; i--)
            {
                // A burning spit stops moving and stops hurting the player, but it stays in the
                // list.
                if (list[i].CheckCollision(fireWave))
                {
                    list[i].Burn();
                }
            }
        }
        public static void DestroyAll()
        {
            if (list == null)
            {
                return;
            }
            // Each spit is cleared before it is removed. The list itself stays allocated, so the
            // factory remains usable.
            for (int i = list.Count-1; i >= 0; i--)
            {
                list[i].Clear();
                list.RemoveAt(i);
            }

        }
        public static void DeactivateAll()
        {
            DestroyAll();
        }
        public static void CheckCollision(Player player)
        {
            if (list == null)
            {
                return;
            }
            if (player.ivulnerableTime <= 0)
            {
                Spit item;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    item = list[i];
                    // A burning spit never damages the player.
                    if (!item.burning)
                    {
                        if (item.CheckCollision(player.sprite))
                        {
                            player.Hit();
                        }
                    }
                }
            }
        }
        public static void BurnAll()
        {
            if (list == null)
            {
                return;
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].Burn();
                
            }
        }
        public static void Draw(float deltaSeconds)
        {
            if (list == null)
            {
                return;
            }
            foreach (Spit item in list)
            {
                // Each spit is drawn first, and then its burning effect is advanced.
                item.Draw(deltaSeconds);
                item.UpdateEffect(deltaSeconds);
            }
        }

        public static void ClearAll()
        {
            if (list == null)
            {
                return;
            }
            // Setting the list to null turns every method into a no-op until SetupFactory runs
            // again.
            DeactivateAll();
            list = null;
        }
    }
}
