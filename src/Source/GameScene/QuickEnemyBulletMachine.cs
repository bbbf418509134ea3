/*
 * Runs a pool of lightweight enemy bullets stored as plain values rather than as sprite objects.
 * SetupBossBullets registers one shared animated sprite per graphic key for a boss, and
 * CreateQuickBullet, BombExplosion and Deploy2 append bullets that refer to those keys. Update
 * moves and culls the bullets, while DrawAndCollide repositions the shared sprite once per bullet
 * to draw it and to test it against the player. BurnAll freezes every bullet until
 * DestroyAllAndReset clears it, and ClearAll drops all storage, so SetupBossBullets must run again
 * before any bullet is created.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene
{
    class QuickEnemyBulletMachine
    {
        /// <summary>
        /// Only one sprite exists per key, so every bullet with that key is drawn by the same
        /// instance, moved into place just before each draw.
        /// </summary>
        static Dictionary<int, PhoenixForce.Source.Basics.Sprites.SpriteAnimated> graphics;// graphics related to behavior IDs
        /// <summary>
        /// The four lists are parallel: index i in each belongs to the same bullet. Every add and
        /// removal must touch all four, or positions will pair with the wrong speed or graphic.
        /// </summary>
        static List<Vector2> list_Position;
        static List<Vector2> list_Speed;
        static List<int> list_behaviourID;
        static List<int> list_graphicID;
        /// <summary>
        /// While set, bullets stop moving and the shared sprites run their burning effect instead
        /// of their animation.
        /// </summary>
        static bool burningAll;
        public static void SetupBossBullets(int bossID, int variation)//variation is for bosses with different colors of bullets
        {
            // The lists are created only when null, so setting up a second boss keeps bullets that
            // are already in flight. The graphics dictionary is created separately, on the first
            // AddGraphicToList.
            if (list_Position == null)
            {
                list_Position = new List<Vector2>();
                list_Speed = new List<Vector2>();
                list_behaviourID = new List<int>();
                list_graphicID = new List<int>();
            }
            SpriteAnimated sprite;
            switch (bossID)
            {
                //dot
                case 5:
                    // The case labels are boss IDs. Each registered graphic is a fresh sprite from
                    // that boss's pack, stored under the key for its boss, behaviour and
                    // variation.
                    sprite = CreateSpriteAnimated(bossID);
                    sprite.RegisterAnimation(0, 0, 0, 0, false);
                    sprite.Play(0);
                    AddGraphicToList(GetGraphicID(bossID, 0, variation), sprite);

                    sprite = CreateSpriteAnimated(bossID);
                    sprite.RegisterAnimation(2, 1, 1, 0, false);
                    sprite.Play(2);
                    AddGraphicToList(GetGraphicID(bossID, 2, variation), sprite);

                    sprite = CreateSpriteAnimated(bossID);
                    sprite.RegisterAnimation(256, 2, 2, 0, false);
                    sprite.Play(256);
                    AddGraphicToList(GetGraphicID(bossID, 256, variation), sprite);
                    break;
                //trick
                case 6:
                    sprite = CreateSpriteAnimated(bossID);
                    sprite.RegisterAnimation(0, 0, 7);
                    sprite.Play(0, true);
                    AddGraphicToList(GetGraphicID(bossID, 0, variation), sprite);
                    break;
                //spit
                case 7:
                    sprite = CreateSpriteAnimated(bossID);
                    sprite.RegisterAnimation(0, 0, 19);
                    sprite.Play(0, true);
                    AddGraphicToList(GetGraphicID(bossID, 0, variation), sprite);
                    break;
                // These bosses register no graphics. Bullets given such keys would fail the lookup
                // in DrawAndCollide.
                case 8:
                case 9:
                case 10:
                case 12:
                    break;
                //collisions
                case 13:
                    // Variation 0 registers only behaviour 0. Other variations also register
                    // behaviour 2, which gives the two keys that SpitFactory's six-bullet merge
                    // asks for with variation 1.
                    if (variation == 0)
                    {
                        sprite = CreateSpriteAnimated(bossID);
                        sprite.RegisterAnimation(0, 14, 20);
                        sprite.Play(0, true);
                        AddGraphicToList(GetGraphicID(bossID, 0, variation), sprite);
                    }
                    else
                    {
                        sprite = CreateSpriteAnimated(bossID);
                        sprite.RegisterAnimation(0, 28, 34);
                        sprite.Play(0, true);
                        AddGraphicToList(GetGraphicID(bossID, 0, variation), sprite);

                        sprite = CreateSpriteAnimated(bossID);
                        sprite.RegisterAnimation(2, 42, 48);
                        sprite.Play(2, true);
                        AddGraphicToList(GetGraphicID(bossID, 2, variation), sprite);

                    }
                    break;
                //Sphere
                case 11:
                    sprite = CreateSpriteAnimated(bossID);
                    sprite.RegisterAnimation(0, 30, 39);
                    sprite.Play(0, true);
                    // Keyed under behaviour 0x2000, the same value Update checks to accelerate
                    // bullets. With variation 0 the key is 11*1000000 + 8192*10 + 0 = 11081920.
                    AddGraphicToList(GetGraphicID(bossID, 0x2000, variation), sprite);
                    break;
                default:
                    return;
                    
            }
        }
        //variation means bullets of another color
        public static int GetGraphicID(int bossID, int behaviourID, int variation = 0)
        {
            // Packs the three values into one decimal key, for example (13, 2, 1) gives 13000021.
            // Keys stay distinct only while variation is 0 to 9 and behaviourID*10 stays below
            // 1000000.
            return bossID * 1000000 + behaviourID * 10 + variation;
        }
        private static SpriteAnimated CreateSpriteAnimated(int bossID)
        {
            return new SpriteAnimated("EnemyBullets/pack" + bossID, Vector2.Zero, 1, 1);
        }
        public static void AddGraphicToList(int key, SpriteAnimated graphic)
        {
            if (graphics == null)
            {
                graphics = new Dictionary<int, SpriteAnimated>();
            }
            // The hit box is built before the duplicate check. A sprite offered under an existing
            // key is discarded, and the first registration is kept.
            graphic.CreateMinorHitBox();
            if (!graphics.ContainsKey(key))
            {
                graphics.Add(key, graphic);
            }
        }
        /// <summary>
        /// The lists exist only after SetupBossBullets has run. graphicID must already be
        /// registered, or the dictionary indexer in DrawAndCollide throws when the bullet is drawn.
        /// </summary>
        public static void CreateQuickBullet(Vector2 position, Vector2 speed, int behaviourVar, int behaviourID, int graphicID)
        {
            list_Position.Add(position);
            list_Speed.Add(speed);
            list_graphicID.Add(graphicID);
            list_behaviourID.Add(behaviourID);
        }
        static void RemoveBulletAt(int index)
        {
            list_Speed.RemoveAt(index);
            list_Position.RemoveAt(index);
            list_graphicID.RemoveAt(index);
            list_behaviourID.RemoveAt(index);
        }
        public static void Update(float deltaSeconds)
        {
            // Bullets stay frozen in place for as long as BurnAll's flag is set.
            if (list_Position == null || burningAll)
            {
                return;
            }
            // The loop runs from the end so that RemoveBulletAt shifts only entries that have
            // already been visited.
            for(int i = list_Position.Count-1;i>=0;i--)
            {
                list_Position[i] = list_Position[i] + list_Speed[i] * deltaSeconds;
                
                int id = list_behaviourID[i];
                if (id == 0x2000)
                {
                    // Only the X speed grows, by a factor of (1 + 2.5·dt) each frame. At dt =
                    // 0.016 that is 4%, so 100 becomes 104.
                    list_Speed[i] = list_Speed[i] + new Vector2(list_Speed[i].X * deltaSeconds * 2.5f,0);
                }
                // A bullet is dropped once it is more than 50 pixels past any screen edge, which
                // lets it leave fully before removal.
                if (list_Position[i].X < -50 || list_Position[i].Y < -50 || list_Position[i].X > Auxiliar.SCREEN_WIDTH+50 || list_Position[i].Y > Auxiliar.SCREEN_HEIGHT+50)
                {
                    RemoveBulletAt(i);
                }
            }
        }
        public static void DrawAndCollide(float deltaSeconds, Player player)
        {
            if (list_Position == null)
            {
                return;
            }

            // Each shared sprite is advanced once per frame rather than once per bullet, so all
            // bullets with the same key animate in step.
            foreach (SpriteAnimated item in graphics.Values)
            {
                if (burningAll)
                {
                    item.UpdateEffect(deltaSeconds);
                }
                else
                {
                    item.UpdateAnimation(deltaSeconds);
                }
            }
            SpriteAnimated sprite;
            for (int i = list_Position.Count - 1; i >= 0; i-- )
            {
                sprite = graphics[list_graphicID[i]];
                sprite.position = list_Position[i];
                
                // Each bullet faces along its velocity; for example, speed (0, 250) gives π/2. The
                // shared sprite is overwritten for the next bullet right after drawing.
                sprite.rotation = (float)Math.Atan2(list_Speed[i].Y , list_Speed[i].X);
                sprite.StaticDraw();
                // Collisions are skipped entirely while the player still has invulnerability time
                // left.
                if (player.ivulnerableTime <= 0)
                {
                    if (player.sprite.CheckCollision(sprite))
                    {
                        player.Hit();
                    }
                }
            }
        }
        /// <summary>
        /// Empties the bullets but keeps the registered graphics. It removes any burning effect and
        /// restores each sprite's scale to 1, so the same boss graphics can be reused.
        /// </summary>
        public static void DestroyAllAndReset()
        {
            if (list_Position == null)
            {
                return;
            }
            list_Position.Clear();
            list_graphicID.Clear();
            list_Speed.Clear();
            list_behaviourID.Clear();
            foreach (SpriteAnimated item in graphics.Values)
            {
                item.RemoveEffect();
                item.SetScale(1);
            }
            burningAll = false;
        }
        public static void DeactivateAll()
        {
            DestroyAllAndReset();
        }
        /// <summary>
        /// Unlike DestroyAllAndReset, this clears each sprite and nulls every collection, so
        /// SetupBossBullets must run again before bullets can be created.
        /// </summary>
        public static void ClearAll()
        {
            if (list_Position == null)
            {
                return;
            }
            list_Position.Clear();
            list_Position = null;
            list_Speed.Clear();
            list_Speed = null;
            list_graphicID.Clear();
            list_graphicID = null;
            list_behaviourID.Clear();
            list_behaviourID = null;
            foreach (SpriteAnimated item in graphics.Values)
            {
                item.Clear();
            }
            graphics.Clear();
            graphics = null;
        }
        public static void FireWave(SpriteAbstract fireWave)
        {
            if (list_Position == null)
            {
                return;
            }
            // The loop runs backwards because BurnAt removes the bullet at i.
            for (int i = list_Position.Count - 1; i >= 0; i--)
            {
                if (fireWave.CheckCollision(list_Position[i].X,list_Position[i].Y))
                {
                    BurnAt(i);
                }
            }
        }
        public static void BurnAll()
        {
            if (list_Position == null)
            {
                return;
            }
            foreach (SpriteAnimated item in graphics.Values)
            {
                item.StartBurningEffect(3);
            }
            burningAll = true;
        }
        public static void BurnAt(int index)
        {
            // Next(700)/100 gives an angle of 0 to 6.99 radians, which covers a full turn. The
            // particle then leaves with speed 2 in that random direction.
            float random = Auxiliar.rand.Next(700) / 100.0f;
            ParticlesMachine.Create(0, list_Position[index], new Vector2((float)(2 * Math.Cos(random)), (float)(2 * Math.Sin(random))));

            RemoveBulletAt(index);
            
        }
        /// <summary>
        /// Bullets are only created while Battle.timerActive is set.
        /// </summary>
        public static void BombExplosion(int graphicID, Vector2 position)
        {
            if (!Battle.timerActive)
            {
                return;
            }
            // Inclusive bounds give 7 bullets at 0, π/6, …, π, each moving at 250. With screen Y
            // growing downward, this makes a fan from right, through down, to left.
            for (int i = 0; i <= 6; i++)
            {
                float rad = (float)Math.PI * i / 6f;
                QuickEnemyBulletMachine.CreateQuickBullet(position, new Vector2(
                (float)(250 * Math.Cos(rad)),
                (float)(250 * Math.Sin(rad))),
                0, 0, graphicID);

            }
        }
        /// <summary>
        /// Fires two bullets at 190 along both perpendiculars of direction. For example, direction
        /// (3, 4) normalizes to (0.6, 0.8), giving speeds (-152, 114) and (152, -114).
        /// </summary>
        public static void Deploy2(int bossIndex, Vector2 position, Vector2 direction, int graphicID)
        {
            if (!Battle.timerActive)
            {
                return;
            }
            direction.Normalize();
            float average = 190;
            Vector2 differnce = new Vector2(-direction.Y, direction.X) * average;

            QuickEnemyBulletMachine.CreateQuickBullet(position,differnce, 0, 0, graphicID);
            QuickEnemyBulletMachine.CreateQuickBullet(position, -differnce, 0, 0, graphicID);
            
        }
    }
}
