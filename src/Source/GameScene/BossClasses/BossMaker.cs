/*
 * Builds and runs the group of bosses for a stage. OneSetup reads per-type gun settings once. The
 * constructor then creates the bosses, either from the stage's entry in Levels.xml or from a
 * random pick when Battle.LEVEL_GENERATOR is set. Update, Draw and Apresentation drive the bosses
 * each frame through a shared move pattern, and bosses report back through BossDamaged, BossDied
 * and DropPrize. The boss list and the last-built maker are static, so shields and guns reach
 * bosses by index through GetBoss and instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene.BossClasses.MovePatterns;
using PhoenixForce.Source.GameScene.EnemyBullets;
using System.Xml.Linq;
using PhoenixForce.Source.Basics.Sprites;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses
{
    public class BossMaker
    {
        Battle gameScene;
        int stageLevel;
        /// <summary>
        /// Set to the most recently constructed maker; BuildShield reaches the shield casts through
        /// it.
        /// </summary>
        public static BossMaker instance;
        /// <summary>
        /// Static so GetBoss works without a maker reference; each Boss's place in this list equals
        /// the index it was built with, which move patterns, haste effects and shields use to find
        /// it.
        /// </summary>
        public static List<Boss> bosses;
        /// <summary>
        /// One row per boss type, indexed by boss id; each row holds up to four guns as fire,
        /// bullet, speed triples.
        /// </summary>
        static float[][] bossSettings;
        List<HasteEffect> hasteEffects;

        MultiBossPattern movePattern;
        ApresentMultiBoss apresentationMovement;
        int bossesLeft;
        float powerLevel;
        /// <summary>
        /// Boss indices sorted by screen Y for drawing; kept between frames so the sort in Draw
        /// starts from the previous order.
        /// </summary>
        int[] bossOrder;

        SpriteSuper lifeBar;
        /// <summary>
        /// Screen width over 480, clamped to 1..2; wider screens raise every boss's rage through
        /// RageLevel.
        /// </summary>
        float screenDifficultyFactor = 1.0f;

        /// <summary>
        /// Must run before any BossMaker is built, since the constructor indexes bossSettings by
        /// boss id. Gun j fills slots 3j, 3j+1 and 3j+2, so the second gun's fire value lands at
        /// index 3; the 12-slot row fits four guns, and unused slots stay 0.
        /// </summary>
        public static void OneSetup()
        {
            XElement xml = XElement.Load("Content/BossSettings.xml");
            
            var elements = xml.Elements();
            bossSettings = new float[elements.Count()][];
            int i = 0;
            foreach (var bossSetting in elements)
            {
                var guns = bossSetting.Elements();
                int j = 0;
                bossSettings[i] = new float[12];
                foreach (var gun in guns)
                {
                    bossSettings[i][j*3] = (int)gun.Attribute("fire");
                    bossSettings[i][1 + j * 3] = (int)gun.Attribute("bullet");
                    bossSettings[i][2 + j * 3] = (float)gun.Attribute("speed");
                    j++;
                }
                i++;
            }
        }

        /// <summary>
        /// True only while the constructor builds bosses; during that time the Cast methods add no
        /// shield or haste effect.
        /// </summary>
        bool jitting;

        public BossMaker(Battle gameScene, int level)
        {
            instance = this;
            this.gameScene = gameScene;
            this.stageLevel = level;
            jitting = true;
            lifeBar = new SpriteSuper("Boss/lifeBar", Vector2.Zero, 1, 0);

            // Example: a 720-wide screen gives 1.5; 480 or narrower gives 1, and 960 or wider
            // gives 2.
            screenDifficultyFactor = MathHelper.Clamp(Auxiliar.SCREEN_WIDTH / 480f, 1f, 2f);

            bosses = new List<Boss>();

            if (!Battle.LEVEL_GENERATOR)
            {
                XElement xml = XElement.Load("Content/Levels.xml");
                // Levels are 1-based, so level 1 reads the first child element.
                XElement levelSetup = xml.Elements().ElementAt(level - 1);
                var bossesLevel = levelSetup.Elements();
                int bossesSquad = bossesLevel.Count();

                // The stage hp is shared out: two bosses get 60% each, three get 43% and four or
                // more get 35%. Stage hp 10000 therefore gives 6000, 4300 or 3500 per boss, and
                // the total still grows with the count (12000, 12900, 14000).
                int HP = (int)levelSetup.Attribute("hp");
                if (bossesSquad == 2)
                {
                    HP = (int)((int)levelSetup.Attribute("hp") * 0.6f);
                }
                else if (bossesSquad == 3)
                {
                    HP = (int)((int)levelSetup.Attribute("hp") * 0.43f);
                }
                else if (bossesSquad >= 4)
                {
                    HP = (int)((int)levelSetup.Attribute("hp") * 0.35f);
                }
                powerLevel = (float)levelSetup.Attribute("power");

                // Flags every boss whose id appears more than once in the stage; ids [3,5,3] give
                // flags [true,false,true].
                List<int> ids = new List<int>();
                List<bool> repeated = new List<bool>();
                foreach (var boss in bossesLevel)
                {
                    ids.Add((int)boss.Attribute("id"));
                    repeated.Add(false);
                }

                for (int i = 0; i < ids.Count - 1; i++)
                {
                    for (int j = i + 1; j < ids.Count; j++)
                    {
                        if (ids[i] == ids[j])
                        {
                            repeated[i] = true;
                            repeated[j] = true;
                        }
                    }
                }

                int k = 0;
                foreach (var boss in bossesLevel)
                {
                    int bossType = (int)boss.Attribute("id");
                    int skinType = (int)boss.Attribute("variation");
                    // The index k passed to Boss matches its position in the list.
                    Boss bb = new Boss(k, bossType, skinType, bossSettings[bossType], this, HP, repeated[k]);
                    bosses.Add(bb);
                    bb.PreJit();
                    k++;
                }
            }
            else
            {
                List<int> ids = new List<int>();
                // Boss ids are drawn from 0..10, or from 0..13 once Auxiliar.nextLevel reaches 70.
                int numIDs = 11;
                if (Auxiliar.nextLevel >= 70)
                    numIDs = 14;

                for (int i = 0; i < numIDs; i++)
                    ids.Add(i);
                
                List<int> bossIDs = new List<int>();
                // Picks four distinct ids by removing each drawn id from the pool.
                while (bossIDs.Count < 4)
                {
                    int r = Auxiliar.rand.Next(ids.Count);
                    bossIDs.Add(ids[r]);
                    ids.RemoveAt(r);
                }
                
                // This is always 4 here, so only the 35% branch below applies. Challenge level 20
                // gives HP 9000, then 3150 per boss, and power 1.3.
                int bossesSquad = bossIDs.Count;
                int HP = 8000 + 50 * Auxiliar.challengeLevel;
                powerLevel = 1.1f + 0.01f*Auxiliar.challengeLevel;
                if (bossesSquad == 2)
                {
                    HP = (int)(HP * 0.6f);
                }
                else if (bossesSquad == 3)
                {
                    HP = (int)(HP * 0.43f);
                }
                else if (bossesSquad >= 4)
                {
                    HP = (int)(HP * 0.35f);
                }
                for (int i = 0; i < bossIDs.Count; i++)
                {
                    // Skin variation is 0 or 1; the repeated flag is always false on this path.
                    int skinType = Auxiliar.rand.Next(2);
                    Boss bb = new Boss(i, bossIDs[i], skinType, bossSettings[bossIDs[i]], this, HP, false);
                    bosses.Add(bb);
                    bb.PreJit();
                }
            }
            jitting = false;

            // Rage is set only after bossesLeft is filled in, since RageLevel divides by it.
            movePattern = new MultiBossPattern(bosses.Count);
            apresentationMovement = new ApresentMultiBoss(bosses.Count);
            bossesLeft = bosses.Count;
            foreach (var boss in bosses)
            {
                boss.SetRageLevel(RageLevel());
            }
            bossOrder = new int[bosses.Count];
            for (int i = 0; i < bosses.Count; i++)
                bossOrder[i] = i;
        }
        /// <summary>
        /// Advances the shared pattern first, so every boss moves toward this frame's slot. Haste
        /// effects are walked backwards so removing one does not skip the next, and an expired
        /// effect also takes the haste off its boss.
        /// </summary>
        public void Update(float deltaSeconds)
        {
            movePattern.Update(deltaSeconds);
            for (int i = 0; i < bosses.Count; i++)
            {
                bosses[i].Update(deltaSeconds);
                bosses[i].MoveTo(movePattern.GetBossPosition(i), deltaSeconds);
            }
            if (hasteEffects != null)
            {
                for (int i = hasteEffects.Count - 1; i >= 0; i--)
                {
                    HasteEffect effect = hasteEffects[i];
                    effect.Update(bosses[effect.bossIndex].GetCenter(), deltaSeconds);
                    if (effect.duration < 0)
                    {
                        hasteEffects.RemoveAt(i);
                        bosses[effect.bossIndex].RemoveHaste();
                    }
                }
            }
        }
        /// <summary>
        /// Candidates are living, non-burning bosses that do not already carry a haste effect.
        /// While jitting, the haste sprite is created once and nothing is cast. With no candidate
        /// left, nothing happens.
        /// </summary>
        public void CastHasteOnSomebody()
        {
            List<int> targets = new List<int>();
            for (int i = 0; i < bosses.Count; i++)
            {
                if (bosses[i].alive && !bosses[i].burning)
                    targets.Add(i);
            }
            if (hasteEffects == null)
                hasteEffects = new List<HasteEffect>();
            else
            {
                for (int i = 0; i < hasteEffects.Count; i++)
                {
                    targets.Remove(hasteEffects[i].bossIndex);
                }
            }
            if (jitting)
            {
                SpriteSuper temp = new SpriteSuper("Boss/hasteEffect", Vector2.Zero, 1f, 0f);
                return;
            }
            if (targets.Count > 0)
            {
                int target = targets[Auxiliar.rand.Next(targets.Count)];
                hasteEffects.Add(new HasteEffect(target));
                bosses[target].ReceiveHaste();
            }
        }
        /// <summary>
        /// Finds the living, non-burning boss with the lowest HP percentage. The search starts at
        /// index 0 and moves to boss i whenever the current pick is dead, burning or has a higher
        /// percentage, and i itself qualifies. Example: percentages 0.8, 0.5 and a burning 0.3 give
        /// index 1. If no boss qualifies, the pick stays 0. A type-0 falling shield is then created
        /// under it.
        /// </summary>
        public void CastShieldOnSomebody()
        {
            if (jitting)
                return;
            int lowestHP = 0;
            if (bosses.Count > 1)
            {
                for (int i = 1; i < bosses.Count; i++)
                {
                    if ((!bosses[lowestHP].alive || bosses[lowestHP].burning || bosses[lowestHP].PercentHPLeft() > bosses[i].PercentHPLeft()) && bosses[i].alive && !bosses[i].burning)
                        lowestHP = i;
                }
            }
            BossShieldFactory.Create(lowestHP, 0);
        }
        /// <summary>
        /// Type 1 is the slow shield, which appears under the given boss and drops at a constant
        /// speed.
        /// </summary>
        public void CastSlowShield(int bossIndex)
        {
            BossShieldFactory.Create(bossIndex, 1);
        }
        public void StopForASec()
        {
            foreach (var boss in bosses)
            {
                boss.ReviveCooldown();
            }
        }
        public List<Boss> GetBosses()
        {
            return bosses;
        }
        public int GetNBossesAlive()
        {
            return bossesLeft;
        }
        /// <summary>
        /// Forwards each boss hit to Battle.BossProgress.
        /// </summary>
        public void BossDamaged()
        {
            gameScene.BossProgress();
        }
        public static Boss GetBoss(int i)
        {
            return bosses[i];
        }
        /// <summary>
        /// A single boss is drawn after its haste effects. With several bosses, a bubble sort on
        /// bossOrder puts smaller center Y first, so lower bosses are drawn over higher ones. All
        /// haste effects are drawn before any boss, so they sit beneath every boss.
        /// </summary>
        public void Draw(float deltaSeconds)
        {
            if (bosses.Count == 1)
            {
                if (hasteEffects != null)
                {
                    foreach (var effect in hasteEffects)
                    {
                        effect.Draw();
                    }
                }
                bosses[0].Draw(deltaSeconds, lifeBar); 
            }
            else
            {
                for (int i = bosses.Count; i > 1; i--)
                {
                    for (int j = 1; j < i; j++)
                    {
                        if (bosses[bossOrder[j - 1]].GetCenter().Y > bosses[bossOrder[j]].GetCenter().Y)
                        {
                            int temp = bossOrder[j - 1];
                            bossOrder[j - 1] = bossOrder[j];
                            bossOrder[j] = temp;
                        }
                    }
                }
                for (int i = 0; i < bosses.Count; i++)
                {
                    if (hasteEffects != null)
                    {
                        foreach (var effect in hasteEffects)
                        {
                            if (effect.bossIndex == i)
                            {
                                effect.Draw();
                            }
                        }
                    }
                }
                for (int i = 0; i < bosses.Count; i++)
                {
                    bosses[bossOrder[i]].Draw(deltaSeconds, lifeBar);
                }
            }
        }
        /// <summary>
        /// Called once per boss death. It removes at most one haste effect: the last-listed one
        /// whose boss is dead or burning. When the last boss goes, AllBossesGone is called only if
        /// Auxiliar.nextLevel is past this stage. Otherwise the survivors get a higher rage and the
        /// move pattern speeds up.
        /// </summary>
        public void BossDied()
        {
            bossesLeft--;
            if (hasteEffects != null && hasteEffects.Count > 0)
            {
                for (int i = hasteEffects.Count - 1; i >= 0; i--)
                {
                    if (!bosses[hasteEffects[i].bossIndex].alive || bosses[hasteEffects[i].bossIndex].burning)
                    {
                        hasteEffects.RemoveAt(i);
                        break;
                    }
                }
            }
            if (bossesLeft == 0)
            {
                if (Auxiliar.nextLevel > stageLevel)
                    gameScene.AllBossesGone();
            }
            else
            {
                foreach (var boss in bosses)
                {
                    boss.SetRageLevel(RageLevel());
                }
                movePattern.SpeedUp();
            }
        }
        /// <summary>
        /// Example: power 1.2 on a 720-wide screen (factor 1.5) with three bosses left gives 0.6,
        /// rising to 0.9 with two and 1.8 with one. Callers use it only while bossesLeft is above
        /// zero.
        /// </summary>
        public float RageLevel()
        {
            return powerLevel * screenDifficultyFactor/bossesLeft;
        }
        /// <summary>
        /// Only the last remaining boss passes the first check. The prize then drops when
        /// Auxiliar.nextLevel is not past this stage, or when Battle.thisLevel is above 1000.
        /// </summary>
        public void DropPrize(Vector2 position)
        {
            if (bossesLeft <= 1)
            {
                if (Auxiliar.nextLevel <= stageLevel || Battle.thisLevel > 1000)
                {
                    gameScene.PrizeDropped(position);
                }
            }
        }
        public void FreezeAll()
        {
            for (int i = 0; i < bosses.Count; i++)
            {
                bosses[i].Freeze();
            }
        }

        /// <summary>
        /// Returns what the Apresentation step reports. With one boss left, that boss's own
        /// Apresentation decides. Otherwise each boss is moved toward its slot in
        /// apresentationMovement, whose Update gives the result.
        /// </summary>
        public bool Apresentation(float deltaSeconds)
        {
            if (bossesLeft == 1)
                return bosses[0].Apresentation(deltaSeconds);

            for (int i = 0; i < bosses.Count; i++)
            {
                bosses[i].MoveTo(apresentationMovement.GetBossPosition(i), deltaSeconds);
            }
            return apresentationMovement.Update(deltaSeconds);
        }
        /// <summary>
        /// Puts the fight back to its start without rebuilding: both patterns, every boss and the
        /// alive count are restored, and haste effects are dropped.
        /// </summary>
        public void Reset()
        {
            apresentationMovement.Reset();
            movePattern.Reset();

            bossesLeft = bosses.Count;
            foreach (var boss in bosses)
            {
                boss.Reset();
            }
            if (hasteEffects != null)
                hasteEffects.Clear();
        }

        /// <summary>
        /// Releases the bosses and the references; Update cannot run after this because movePattern
        /// is null.
        /// </summary>
        public void Clear()
        {
            foreach (var boss in bosses)
            {
                boss.Clear();
            }
            movePattern = null;
            apresentationMovement = null;
            gameScene = null;
            hasteEffects = null;
        }

    }
}
