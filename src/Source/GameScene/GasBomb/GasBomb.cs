/*
 * A gas-bomb enemy projectile flies to a target, flashes, bursts into a pulsing cloud, then fades
 * out. Setup picks the target and Setup2 resets motion, frame, hit box and flags, so one instance
 * can be set up again after it becomes invalid. Update drives the going, shining, cloud and
 * vanishing stages from a countdown timer, and animation callbacks end the cloud-forming and
 * vanishing animations. Type 0 bombs claim one of nine screen cells in the static areasStatus
 * array. They release the cell when they start vanishing or when Burn is called.
 */
using System;
using System.Collections.Generic;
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

namespace PhoenixForce.Source.GameScene.GasBomb
{
    class GasBomb : SpriteAnimated
    {
        /// <summary>
        /// Shared by every bomb: true means a type 0 bomb already targets that cell. Only indices 0
        /// to 8 are used here.
        /// </summary>
        public static bool[] areasStatus = new bool[10];
        private Vector2 speed;
        private Vector2 target;
        private bool lethal;
        private float timer;
        /// <summary>
        /// Set by Setup2 and cleared by Invalidate or by the scale check in Update; while false,
        /// Update does no movement.
        /// </summary>
        public bool valid;
        private enum Status
        {
            going = 0,
            shining = 1,
            cloud = 2,
            vanishing = 3
        }
        private Status status;
        public bool burned;
        private int type;
        private float zoomingEffect;
        private int myArea;

        /// <summary>
        /// Animation ids are stage*10 + type: 0/1 shining, 10/11 cloud forming, 20/21 looping
        /// cloud, 30/31 vanishing.
        /// </summary>
        public GasBomb() : base("EnemyBullets/pack8", Vector2.Zero, 1, 1)
        {
            RegisterAnimation(0, 0, 4, 30, true);
            RegisterAnimation(10, 5, 9, 30);
            RegisterAnimation(20, 10, 10, 30, true);
            RegisterAnimation(30, 11, 18, 30);
            RegisterAnimation(1, 19, 23, 30, true);
            RegisterAnimation(11, 24, 28, 30);
            RegisterAnimation(21, 29, 29, 30, true);
            RegisterAnimation(31, 30, 37, 30);
            valid = false;
        }

        public GasBomb Setup(Vector2 startPoint, int type)
        {
            position = startPoint;
            this.type = type;
            if (type == 0)
            {
                List<int> auxList = new List<int>();
                auxList.Add(0);
                auxList.Add(1);
                auxList.Add(2);
                auxList.Add(3);
                auxList.Add(4);
                auxList.Add(5);
                auxList.Add(6);
                auxList.Add(7);
                auxList.Add(8);
                List<int> availableAreas = auxList;
                // Picks a random entry and drops occupied cells until a free one is found. Once
                // the list is empty, the Count check ends the loop before the array is read.
                int selection = Auxiliar.rand.Next(availableAreas.Count);
                while (availableAreas.Count > 0 && areasStatus[availableAreas[selection]])
                {
                    availableAreas.RemoveAt(selection);
                    selection = Auxiliar.rand.Next(availableAreas.Count);
                }
                if (availableAreas.Count == 0)
                {
                    // Every cell is taken, so this bomb falls back to type 1 and aims at the
                    // player instead.
                    this.type = type = 1;
                }
                else
                {
                    selection = availableAreas[selection];
                    areasStatus[selection] = true;
                    myArea = selection;
                    // Cells form a 3x3 grid, and both axes are scaled by SCREEN_WIDTH/4. For
                    // example, cell 4 gives x = 2*W/4 and y = 3*W/4.
                    target = new Vector2((selection % 3 + 1) * Auxiliar.SCREEN_WIDTH / 4.0f, (selection / 3 + 2) * Auxiliar.SCREEN_WIDTH / 4.0f);
                }
            }
            if (type == 1)
            {
                // Aims 30 pixels above the player's position, the same offset the other Setup
                // overload applies to its target.
                target = EnemyBulletFactory.playerRef.GetPosition() + new Vector2(0.0f, -30.0f);
            }
            Setup2();
            return this;
        }

        public GasBomb Setup(Vector2 startPoint, Vector2 target, int type)
        {
            position = startPoint;
            this.type = type;
            this.target = target + new Vector2(0.0f, -30.0f);
            Setup2();
            return this;
        }

        private void Setup2()
        {
            // Clears any burning effect and scale left from the object's previous use.
            RemoveEffect();
            SetScale(1.0f);
            Vector2 diference = target - position;
            speed = diference;
            speed.Normalize();
            float speedModulus = 320.0f;
            speed *= speedModulus;
            // The timer reaches zero when 90% of the distance is covered at 320 px/s. For example,
            // 400 px gives 1.125 s, and the remaining 10% is covered while braking in Update.
            timer = diference.Length() * 0.9f / speedModulus;
            if (type == 0)
            {
                lethal = false;
                GotoAndStop(0);
            }
            else
            {
                lethal = true;
                GotoAndStop(19);
            }
            CreateHitBox(0.7f, 0.7f);
            valid = true;
            burned = false;
            status = Status.going;
        }

        public void Update(float deltaSeconds)
        {
            if (valid && !burned)
            {
                position += speed * deltaSeconds;
                timer -= deltaSeconds;
                if (status == Status.going)
                {
                    // Shining starts 0.5 s before the timer reaches zero.
                    if (timer <= 0.5f)
                    {
                        status = Status.shining;
                        Play(type, true);
                    }
                }
                else if (status == Status.shining)
                {
                    if (timer <= 0.0f && timer > -0.4f)
                    {
                        // For 0.4 s after the timer reaches zero, the speed shrinks by 6*dt of
                        // itself each frame so the bomb eases to a stop.
                        speed -= speed * deltaSeconds * 6.0f;
                    }
                    else if (timer <= -0.4f)
                    {
                        status = Status.cloud;
                        // GotoCloud runs when the forming animation ends and switches to the
                        // looping cloud animation.
                        Play(10 + type, true, GotoCloud);
                        if (type == 0)
                        {
                            // Type 0 clouds linger 3 s and type 1 clouds linger 1.2 s. The timer
                            // is reused as the cloud's lifetime.
                            timer = 3.0f;
                        }
                        else
                        {
                            timer = 1.2f;
                        }
                        SoundManager.Play("Boss/8attackB", 1.0f, 0.0f);
                        CreateHitBox(0.9f, 0.9f);
                        speed = Vector2.Zero;
                        
                    }
                }
                else if (status == Status.cloud)
                {
                    zoomingEffect += deltaSeconds * 10.0f;
                    // Makes the cloud pulse by at most 2% in scale.
                    SetScale(1.0f + (float)Math.Sin(zoomingEffect) * 0.02f);
                    if (timer <= 0.0f)
                    {
                        status = Status.vanishing;
                        Play(30 + type, true, Invalidate);
                        lethal = false;
                        if (type == 0)
                        {
                            areasStatus[myArea] = false;
                        }
                    }
                }
            }
            // This check sits outside the valid/burned guard, so a burned bomb is still retired
            // once its scale drops to 0.1 or below.
            if (GetScale().X <= 0.1f)
            {
                valid = false;
            }
        }

        private void Invalidate()
        {
            valid = false;
        }

        private void GotoCloud()
        {
            Play(20 + type, true);
        }

        public void Draw(float deltaSeconds)
        {
            base.Draw(deltaSeconds);
            // Advances the active effect, such as burning, after the sprite is drawn.
            UpdateEffect(deltaSeconds);
        }
 
        public void FireWave(SpriteAbstract fireWave)
        {
            if (base.CheckCollision(fireWave))
            {
                Burn();
            }
        }

        public void Burn()
        {
            if (!burned)
            {
                burned = true;
                lethal = false;
                StartBurningEffect(3.0f);
                // A vanishing bomb has already released its cell, and another bomb may have
                // claimed that cell since, so the cell is not cleared again.
                if (type == 0 && status != Status.vanishing)
                {
                    areasStatus[myArea] = false;
                }
            }
        }

        public bool CheckCollision(SpriteAbstract other)
        {
            // The bomb deals no hits unless lethal and unburned, so it can't hurt the player
            // during the vanishing stage or after being burned.
            return lethal && !burned && base.CheckCollision(other);
        }
    }
}
