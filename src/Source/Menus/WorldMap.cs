/*
 * Shows one of four worlds as a map the player can drag and zoom, with a button for each level and
 * a player icon, and opens the pre-battle overlay when a level is picked. Begin picks the world,
 * finds the zoom range and camera limits from the map texture, builds the controls and centres the
 * camera on a level. The camera lives in cameraPos, and MoveCamera shifts the level buttons, the
 * icon and the world arrows by the same delta so they stay on their map spots. Update either
 * handles dragging with inertia, or, while the screen is locked, runs a step counter that timer
 * callbacks advance to play the level unlock sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ResourceManager;

namespace PhoenixForce.Source.Menus
{
    public class WorldMap : Scene
    {
        SpriteSuper map;
        Texture2D mapTexture;
        Rectangle mapRect;
        /// <summary>
        /// PinchZoom keeps mapScale within MIN_Scale to MAX_Scale. Begin sets MIN_Scale to the
        /// smallest scale at which the map still covers the whole screen.
        /// </summary>
        float MIN_Scale = 0;
        float mapScale = 1;
        float MAX_Scale = 1;

        /// <summary>
        /// The draw position of the map sprite. It is static, but Begin resets it to the map origin
        /// each time.
        /// </summary>
        static Vector2 cameraPos;
        /// <summary>
        /// The camera range for the current scale. limitMax puts the map's top-left corner at the
        /// screen's top-left, and limitMin puts its bottom-right corner at the screen's
        /// bottom-right.
        /// </summary>
        Vector2 limitMin;
        Vector2 limitMax;

        /// <summary>
        /// Holds the last drag step, in position scale, and is reused after release as a decaying
        /// inertia velocity.
        /// </summary>
        Vector2 speed;

        /// <summary>
        /// Level spots in map texture pixels at scale 1. Index i belongs to level firstLevel + i.
        /// </summary>
        List<Vector2> positions;
        List<LevelButton> levels;

        bool moving = false;

        PreBattle preBattle;

        /// <summary>
        /// When set and Auxiliar.nextLevel is in this world or a later one, Begin plays the unlock
        /// sequence for the level after Auxiliar.nextLevel.
        /// </summary>
        public static bool unlockNextLevelFlag = false;

        public static bool showWinScreenFlag = false;
        PlayerIcon playerIcon;
        int[] nFriendsPerLevel = new int[1010];

        /// <summary>
        /// While screenLocked is set, input is ignored. animationInProgress then counts the unlock
        /// steps: -2 waits, -1 marks the level complete, 0 waits, 1 walks the icon, 2 unlocks, 3
        /// waits, 4 opens the pre-battle.
        /// </summary>
        bool screenLocked = false;
        int animationInProgress = 0;

        Button settings;
        /// <summary>
        /// -1 means no world has been chosen yet. The value survives scene reloads, so NextWorld,
        /// PreviousWorld and a return from the start screen reopen the world it names.
        /// </summary>
        static int selectedWorld = -1;
        int firstLevel;
        int lastLevelOfThisWorld;

        Button nextWorld;
        Button previousWorld;

        /// <summary>
        /// The last level whose pre-battle was opened. When no unlock is pending, Begin centres the
        /// camera on it.
        /// </summary>
        public static int markedLevel = 0;

        Button challengeMode;

        /// <summary>
        /// The previous frame's mouse, used to get the drag step. It is only updated while the
        /// screen is unlocked.
        /// </summary>
        MouseState oldMouseState;


        public override void Begin(SceneManager sceneManager)
        {
            // World w holds levels FIRST_LEVEL_PER_WORLD[w] up to FIRST_LEVEL_PER_WORLD[w] +
            // LEVELS_PER_WORLD[w] - 1. For example, world 1 holds 21..45 and world 3 holds
            // 71..100.
            int[] LEVELS_PER_WORLD = new int[]{20, 25, 25, 30};
            int[] FIRST_LEVEL_PER_WORLD = new int[] { 1, 21, 46, 71 };

            // On first entry the world is taken from progress. For example, Auxiliar.nextLevel 30
            // is at least 21 and below 46, so it gives world 1.
            if (selectedWorld == -1)
            {
                if (Auxiliar.nextLevel < FIRST_LEVEL_PER_WORLD[1]) selectedWorld = 0;
                else if (Auxiliar.nextLevel < FIRST_LEVEL_PER_WORLD[2]) selectedWorld = 1;
                else if (Auxiliar.nextLevel < FIRST_LEVEL_PER_WORLD[3]) selectedWorld = 2;
                else selectedWorld = 3;
            }

            firstLevel = FIRST_LEVEL_PER_WORLD[selectedWorld];
            lastLevelOfThisWorld = firstLevel + LEVELS_PER_WORLD[selectedWorld] - 1;

            this.sceneManager = sceneManager;

            mapTexture = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>("WorldMap/map" + selectedWorld);

            map = new SpriteSuper("WorldMap/map" + selectedWorld, Vector2.Zero,
            Auxiliar.scale, 0);

            mapRect = new Rectangle(0, 0, mapTexture.Width, mapTexture.Height);

            // The larger of the two screen-to-texture ratios, so the scaled map fills both axes. A
            // texture wider than the screen but shorter than it gets its scale from the height.
            MIN_Scale = Math.Max((float)Auxiliar.SCREEN_WIDTH / mapTexture.Width,
                     (float)Auxiliar.SCREEN_HEIGHT / mapTexture.Height);

            // If the texture is smaller than the screen, the range would be empty, so MAX_Scale is
            // raised and the zoom stays fixed at MIN_Scale.
            if (MIN_Scale > MAX_Scale)
            {
                MAX_Scale = MIN_Scale;
            }

            mapScale = 1;

            // These limits hold at scale 1. The PinchZoom call below recomputes them for the
            // clamped scale.
            limitMin = new Vector2(-(mapTexture.Width - Auxiliar.SCREEN_WIDTH) + map.origin.X,
                                    -(mapTexture.Height - Auxiliar.SCREEN_HEIGHT) + map.origin.Y);

            limitMax = map.origin;

            cameraPos = map.origin;


            // Each list has exactly as many entries as LEVELS_PER_WORLD gives for its world (20,
            // 25, 25 and 30), so the loop below stays in range.
            switch (selectedWorld)
            {
                case 0:
                    this.positions = new List<Vector2>()
                {
                     new Vector2(427, 1546), new Vector2(384, 1335), new Vector2(533, 1178), new Vector2(720, 1042), new Vector2(841, 860)
                    ,new Vector2(999, 733), new Vector2(1068, 506), new Vector2(927, 408), new Vector2(748, 521), new Vector2(691, 735)
                    ,new Vector2(545, 923), new Vector2(374, 811), new Vector2(353, 624), new Vector2(502, 525), new Vector2(653, 376)
                    ,new Vector2(612, 169), new Vector2(433, 306), new Vector2(288, 403), new Vector2(234, 194), new Vector2(68, 108)
                };
                    break;
                case 1:
                    this.positions = new List<Vector2>()
                {
             new Vector2(890, 1597), new Vector2(704, 1530), new Vector2(506, 1447)
            ,new Vector2(617, 1290) , new Vector2(845, 1202) , new Vector2(973, 1344)
            ,new Vector2(993, 1098)
            ,new Vector2(1053, 911) ,new Vector2(1133, 646) , new Vector2(934, 665)
            ,new Vector2(821, 824) ,new Vector2(598, 924)
            ,new Vector2(718, 1108)
            ,new Vector2(414, 1202)
            ,new Vector2(362, 946) ,new Vector2(312, 734) ,new Vector2(490, 634)
            ,new Vector2(683, 502)
            ,new Vector2(839, 329) ,new Vector2(1083, 318) ,new Vector2(890, 134)
            ,new Vector2(650, 236)
            ,new Vector2(454, 350) ,new Vector2(220, 392) ,new Vector2(242, 186)
                };
                    break;

                case 2:
                    this.positions = new List<Vector2>()
                {
                  new Vector2(1211, 82)
                  ,new Vector2(1053, 197)
                  ,new Vector2(845, 192)
                  ,new Vector2(623, 230)
                  ,new Vector2(474, 392)
                  ,new Vector2(534, 530)
                  ,new Vector2(770, 530)
                  ,new Vector2(927, 392)
                  ,new Vector2(1113, 514)
                  ,new Vector2(1271, 638)
                  ,new Vector2(1071, 752)

                  ,new Vector2(1033, 895)
                  ,new Vector2(1163, 1058)
                  ,new Vector2(1053, 1264)
                  ,new Vector2(830, 1290)
                  ,new Vector2(853, 1058)

                  ,new Vector2(820, 860)
                  ,new Vector2(702, 717)
                  ,new Vector2(590, 860)
                  ,new Vector2(426, 936)
                  ,new Vector2(382, 798)
                  ,new Vector2(322, 544)
                  ,new Vector2(228, 714)
                  ,new Vector2(66, 810)
                  ,new Vector2(126, 502)
                };
                    break;

                case 3:
                    this.positions = new List<Vector2>()
                {
                  new Vector2(1609, 808)
                  ,new Vector2(1496, 640)
                  ,new Vector2(1390, 471)
                  ,new Vector2(1190, 206)
                  ,new Vector2(831, 110)
                  ,new Vector2(301, 418)
                  ,new Vector2(255, 870)
                  ,new Vector2(399, 969)
                  ,new Vector2(680, 725)
                  ,new Vector2(777, 538)
                  ,new Vector2(953, 435)
                  ,new Vector2(1178, 552)
                  ,new Vector2(1251, 737)
                  ,new Vector2(1397, 859)
                  ,new Vector2(1459, 1025)
                  ,new Vector2(1458, 1230)
                  ,new Vector2(1277, 1182)
                  ,new Vector2(1165, 1006)
                  ,new Vector2(1008, 856)
                  ,new Vector2(820, 948)
                  ,new Vector2(863, 1121)
                  ,new Vector2(990, 1247)
                  ,new Vector2(939, 1388)
                  ,new Vector2(729, 1435)
                  ,new Vector2(611, 1280)
                  ,new Vector2(596, 1090)
                  ,new Vector2(434, 1091)
                  ,new Vector2(347, 1221)
                  ,new Vector2(246, 1373)
                  ,new Vector2(103, 1296)
                };
                    break;
            }

            levels = new List<LevelButton>();
            for (int i = 0; i < LEVELS_PER_WORLD[selectedWorld]; i++)
            {
                // Each button gets its absolute level number and LoadPreBattle as its click
                // action.
                levels.Add(new LevelButton(i + firstLevel, positions[i], LoadPreBattle));
            }

            // The arrows are placed in map coordinates and move and zoom with the map. The first
            // world has no previous arrow and the last has no next arrow, so the other code checks
            // them for null.
            if (selectedWorld == 0)
            {
                nextWorld = new Button("upArrow", new Vector2(70, 230), NextWorld);
            }
            else if (selectedWorld == 1)
            {
                previousWorld = new Button("downArrow", new Vector2(1030, 1600), PreviousWorld);
                nextWorld = new Button("leftArrow", new Vector2(94, 150), NextWorld);
            }
            else if (selectedWorld == 2)
            {
                previousWorld = new Button("rightArrow", new Vector2(1270, 197), PreviousWorld);
                nextWorld = new Button("leftArrow", new Vector2(100, 280), NextWorld);
            }
            else if (selectedWorld == 3)
            {
                previousWorld = new Button("rightArrow", new Vector2(1658, 600), PreviousWorld);
            }

            if (nextWorld != null) nextWorld.SetScale(0.8f, 0.8f);
            if (previousWorld != null) previousWorld.SetScale(0.8f, 0.8f);

            AddFriends();
            playerIcon = new PlayerIcon();

            // The settings and challenge buttons sit in screen coordinates and MoveCamera never
            // moves them, so they stay fixed on screen.
            settings = new Button("settings", new Vector2(60, Auxiliar.SCREEN_HEIGHT - 50), ShowSettings);
            settings.SetScale(0.8f, 1);


            // Challenge mode opens once Auxiliar.nextLevel is past 54, or is 54 with an unlock
            // pending, meaning level 54 was just beaten.
            if (Auxiliar.nextLevel > 54 || (Auxiliar.nextLevel == 54 && unlockNextLevelFlag))
            {
                challengeMode = new Button("challenge", new Vector2(Auxiliar.SCREEN_WIDTH - 80, Auxiliar.SCREEN_HEIGHT - 50), PlayChallengeMode);
            }
            else
            {
                challengeMode = new Button("challengeLocked", new Vector2(Auxiliar.SCREEN_WIDTH - 80, Auxiliar.SCREEN_HEIGHT - 50), ChallengeIsLocked);

            }
            challengeMode.SetScale(0.8f, 1);


            // Called with factor 1 to recompute the limits and the control scales. If MIN_Scale is
            // above 1, the factor is clamped up to it and the map grows around the mouse to cover
            // the screen.
            PinchZoom(1, true);


            int number;
            // Auxiliar.nextLevel is treated here as the level just beaten. The sequence started
            // below completes it and unlocks the one after.
            if (unlockNextLevelFlag && Auxiliar.nextLevel >= firstLevel)
            {
                if (Auxiliar.nextLevel < Auxiliar.LAST_LEVEL)
                {
                    screenLocked = true;
                    animationInProgress = -2;
                    // After 1.2 seconds the step moves from -2 to -1, and Update starts the
                    // sequence.
                    TimerActionManager.NewAction(new TimerAction(1.2f, NextAnimation));

                    number = FocusOnNextLevel(LEVELS_PER_WORLD[selectedWorld], firstLevel, Auxiliar.nextLevel);
                }
                else
                {
                    number = FocusOnNextLevel(LEVELS_PER_WORLD[selectedWorld], firstLevel, Auxiliar.nextLevel);

                    // The final level was beaten. The LastLevel overlay is shown instead of the
                    // animation, and Auxiliar.nextLevel becomes 101, one past the last level in
                    // the tables (71 + 30 - 1 = 100).
                    SceneManager.GetInstance().LoadOverlayScene(new LastLevel());

                    WorldMap.unlockNextLevelFlag = false;
                    Auxiliar.nextLevel = 101;
                }
            }
            else
            {

                if (markedLevel != 0)
                {
                    number = FocusOnNextLevel(LEVELS_PER_WORLD[selectedWorld], firstLevel, WorldMap.markedLevel);
                }
                else
                {
                    number = FocusOnNextLevel(LEVELS_PER_WORLD[selectedWorld], firstLevel, Auxiliar.nextLevel);
                }
            }
            // number is a clamped 1-based index, so number - 1 is always a valid index into
            // levels.
            playerIcon.PlaceNearToLevel(levels[number - 1].GetPos());


            preBattle = new PreBattle();

            // A zero move only clamps the camera to the current limits and applies any correction
            // to all the controls.
            MoveCamera(Vector2.Zero);

            MenuMusicManager.GetInstance().Play();
        }

        private void ChallengeIsLocked()
        {
            // do nothing
        }

        /// <summary>
        /// Uses the same preBattle overlay as a level, but passes 10000 instead of a level number
        /// and leaves markedLevel alone.
        /// </summary>
        private void PlayChallengeMode()
        {
            Battle.LEVEL_GENERATOR = true;

            preBattle.Reset();
            preBattle.Setup(10000);
            sceneManager.LoadOverlayScene(preBattle);
        }

        public void AddFriends(bool later = false)
        {
        }

        private void NextWorld()
        {
            // The new scene's Begin reads the changed static value, so the auto-pick from progress
            // is skipped.
            selectedWorld++;
            sceneManager.LoadScene(new WorldMap());
        }

        private void PreviousWorld()
        {
            selectedWorld--;
            sceneManager.LoadScene(new WorldMap());
        }

        private void ShowSettings()
        {
            sceneManager.LoadOverlayScene(new SettingsScreen());
        }

        /// <summary>
        /// Timer callback that moves the unlock sequence to its next step. Update does the work of
        /// each step.
        /// </summary>
        private void NextAnimation()
        {
            animationInProgress++;
        }

        /// <summary>
        /// Turns an absolute level into a 1-based index in this world, clamped to 1..worldSize, so
        /// a target in another world lands on the first or last button here. It then computes the
        /// camera position that puts the level's spot at screen centre (half screen + origin -
        /// spot), clamps it to the limits and moves there. For example, world 0, level 3 gives
        /// index 3 and spot (533, 1178).
        /// </summary>
        private int FocusOnNextLevel(int worldSize, int worldStartingLevel, int targetLevel = 0)
        {
            int nextLevelBelong = NormalizedLevel(targetLevel);

            // If nextLevelBelong invalid, clamp it to the levels of this world
            if (nextLevelBelong > worldSize) nextLevelBelong = worldSize;
            else if (nextLevelBelong <= 0) nextLevelBelong = 1;


            // Camera position for center target
            Vector2 savedCameraPos = -(positions[nextLevelBelong - 1] - new Vector2(Auxiliar.SCREEN_WIDTH / 2f,
                                                                               Auxiliar.SCREEN_HEIGHT / 2f) - map.origin);

            // Limit camera position to avoid black out of screen



            if (savedCameraPos.X < limitMin.X) savedCameraPos.X = limitMin.X;
            else if (savedCameraPos.X > limitMax.X) savedCameraPos.X = limitMax.X;
            if (savedCameraPos.Y < limitMin.Y) savedCameraPos.Y = limitMin.Y;
            else if (savedCameraPos.Y > limitMax.Y) savedCameraPos.Y = limitMax.Y;


            // Translate camera
            Vector2 deltaPos = savedCameraPos - cameraPos;
            // MoveCamera subtracts its argument, so the delta is negated.
            MoveCamera(-deltaPos);


            return nextLevelBelong;
        }

        /// <summary>
        /// Zooms about the mouse position, converted by inverseScaleGraphic. The factor is clamped
        /// so the new scale stays within range; for example, mapScale 1 with MIN_Scale 1.2 turns
        /// factor 1 into 1.2. Both pivot points are the same, so the two-point midpoint reduces to
        /// scaling about one point. The camera, buttons, icon and arrows are each moved so the spot
        /// under the pivot stays put. MoveCamera(Vector2.Zero) then pulls everything back inside
        /// the new limits.
        /// </summary>
        private void PinchZoom(float scaleFactor = 1, bool forceUpdate = false)
        {
            Vector2 position1, position2;

            position1 = position2 = new Vector2(Mouse.GetState().X, Mouse.GetState().Y) * Auxiliar.inverseScaleGraphic;

            if (mapScale * scaleFactor > MAX_Scale)
            {
                scaleFactor = MAX_Scale / mapScale;
            }
            else if (mapScale * scaleFactor < MIN_Scale)
            {
                scaleFactor = MIN_Scale / mapScale;
            }

            if (scaleFactor != 1 || forceUpdate)
            {
                mapScale *= scaleFactor;

                // The limits are recomputed for the new scale because the scaled map's size
                // changes how far it can slide.
                limitMax.X = map.origin.X * mapScale;
                limitMax.Y = map.origin.Y * mapScale;

                limitMin.X = (Auxiliar.SCREEN_WIDTH + (-mapTexture.Width + map.origin.X) * mapScale);
                limitMin.Y = (Auxiliar.SCREEN_HEIGHT + (-mapTexture.Height + map.origin.Y) * mapScale);

                Vector2 oldCameraPos = cameraPos;

                Vector2 pos1WithScale = position1 + (oldCameraPos - position1) * scaleFactor;
                Vector2 pos2WithScale = position1 + (oldCameraPos - position2) * scaleFactor;
                Vector2 midPointWithScale = (pos1WithScale + pos2WithScale) / 2f;

                Vector2 deltaCamera = (midPointWithScale - oldCameraPos);

                cameraPos += deltaCamera;

                foreach (var e in levels)
                {
                    e.PinchMove(position1, position1 * Auxiliar.inverseScaleGraphic, Vector2.Zero, Vector2.Zero, scaleFactor);
                    e.SetScale(mapScale);
                }

                playerIcon.Move(GetTranslationDelta(position1, position1, Vector2.Zero, Vector2.Zero, playerIcon.GetPos(), scaleFactor));
                playerIcon.SetScale(mapScale);

                if (nextWorld != null)
                {
                    nextWorld.Move(GetTranslationDelta(position1, position1, Vector2.Zero, Vector2.Zero, nextWorld.sprite.position, scaleFactor));
                    nextWorld.SetScale(mapScale * 0.8f, mapScale * 0.8f);
                }

                if (previousWorld != null)
                {
                    previousWorld.Move(GetTranslationDelta(position1, position1, Vector2.Zero, Vector2.Zero, previousWorld.sprite.position, scaleFactor));
                    previousWorld.SetScale(mapScale * 0.8f, mapScale * 0.8f);
                }

                MoveCamera(Vector2.Zero);
            }
        }

        /// <summary>
        /// Models a two-finger pinch. Each finger scales objectPos about where it was before its
        /// move (position - delta) and carries it along, and the two results are averaged. The
        /// return value is the displacement to apply. With equal positions and zero deltas this is
        /// (objectPos - p) * (f - 1); for example, p (100, 100), object (200, 100) and f 2 give
        /// (100, 0).
        /// </summary>
        public static Vector2 GetTranslationDelta(Vector2 position1, Vector2 position2, Vector2 delta1, Vector2 delta2, Vector2 objectPos, float scaleFactor)
        {
            Vector2 ptA = position1 - delta1;
            Vector2 ptB = position2 - delta2;

            Vector2 pos1WithScale = position1 + (objectPos - ptA) * scaleFactor;
            Vector2 pos2WithScale = position2 + (objectPos - ptB) * scaleFactor;
            Vector2 midPointWithScale = (pos1WithScale + pos2WithScale) / 2f;

            return (midPointWithScale - objectPos);
        }

        /// <summary>
        /// Subtracts deltaPos from the camera, trimming each axis so cameraPos ends exactly on a
        /// limit rather than past it. For example, camera X -10, limitMax.X 0 and delta X -30 would
        /// reach 20, so delta X becomes -10 and the camera stops at 0. The same trimmed delta then
        /// moves every map-bound control.
        /// </summary>
        private void MoveCamera(Vector2 deltaPos)
        {
            if (cameraPos.X - deltaPos.X < limitMin.X)
            {
                deltaPos.X = -limitMin.X + cameraPos.X;
            }
            else if (cameraPos.X - deltaPos.X > limitMax.X)
            {
                deltaPos.X = -limitMax.X + cameraPos.X;
            }

            if (cameraPos.Y - deltaPos.Y < limitMin.Y)
            {
                deltaPos.Y = -limitMin.Y + cameraPos.Y;
            }
            else if (cameraPos.Y - deltaPos.Y > limitMax.Y)
            {
                deltaPos.Y = -limitMax.Y + cameraPos.Y;
            }


            cameraPos -= deltaPos;
            // Keeps the negated camera position as whole pixels, dropping any fraction.
            mapRect.X = -(int)cameraPos.X;
            mapRect.Y = -(int)cameraPos.Y;

            foreach (var e in levels)
            {
                e.Move(-deltaPos);
            }

            playerIcon.Move(-deltaPos);

            if (nextWorld != null) nextWorld.Move(-deltaPos);
            if (previousWorld != null) previousWorld.Move(-deltaPos);
        }

        /// <summary>
        /// When unlocked, this handles dragging, inertia and button input. When locked, it runs the
        /// current unlock step. Level buttons update every frame in both modes.
        /// </summary>
        public override void Update(float deltaSeconds)
        {
            MouseState mouse = Mouse.GetState();

            if (!screenLocked)
            {

                if (mouse.LeftButton == ButtonState.Pressed)
                {
                    Vector2 deltaPos = new Vector2(mouse.X - oldMouseState.X, mouse.Y - oldMouseState.Y);
                    // A step of one pixel or less is treated as a tap, not a drag, so clicks still
                    // reach the buttons.
                    if (deltaPos.Length() > 1)
                    {
                        // speed is the negated step and MoveCamera subtracts it, so the map
                        // follows the cursor.
                        speed = -deltaPos * Auxiliar.inverseScalePosition;
                        MoveCamera(speed);

                        moving = true;
                        // Hover is cleared on every control so that releasing after a drag does
                        // not fire a click.
                        settings.over = false;
                        challengeMode.over = false;

                        foreach (var e in levels)
                        {
                            e.Untouch();
                        }

                        if (nextWorld != null) nextWorld.over = false;
                        if (previousWorld != null) previousWorld.over = false;
                    }
                }
                else if (mouse.LeftButton == ButtonState.Released)
                {
                    // Inertia: at 60 fps the move equals one drag step. speed shrinks by 9 *
                    // deltaSeconds of itself each frame, about 15% at 1/60 s.
                    Vector2 deltaPos = new Vector2(speed.X * 60, speed.Y * 60) * deltaSeconds;
                    speed -= speed * deltaSeconds * 9;

                    moving = false;

                    MoveCamera(deltaPos);
                }

                if (!moving)
                {
                    settings.Update(mouse);
                    challengeMode.Update(mouse);
                    // The fixed corner buttons take priority. Map controls only get input when
                    // neither corner button is hovered.
                    if (!settings.over && !challengeMode.over)
                    {
                        if (nextWorld != null) nextWorld.Update(mouse);
                        if (previousWorld != null) previousWorld.Update(mouse);

                        foreach (var e in levels)
                        {
                            e.Touch(mouse);
                        }
                    }
                }
                else
                {
                    settings.over = false;
                    challengeMode.over = false;
                    foreach (var e in levels)
                    {
                        e.Untouch();
                    }

                    if (nextWorld != null) nextWorld.over = false;
                    if (previousWorld != null) previousWorld.over = false;
                }

                oldMouseState = mouse;
            }
            else
            {
                // In steps 1 and 2 the camera eases toward centring the next level, covering 2.8 *
                // deltaSeconds of the remaining offset each frame. This is skipped when
                // Auxiliar.nextLevel is the world's last level, because positions has no entry
                // after it.
                if (animationInProgress == 1 || animationInProgress == 2)
                {
                    if (Auxiliar.nextLevel < lastLevelOfThisWorld)
                    {
                        Vector2 nextLevelCameraPos = -(positions[Auxiliar.nextLevel - firstLevel + 1] - map.origin - new Vector2(Auxiliar.SCREEN_WIDTH / 2f,
                                                                                       Auxiliar.SCREEN_HEIGHT / 2f));


                        if (nextLevelCameraPos.X < limitMin.X) nextLevelCameraPos.X = limitMin.X;
                        else if (nextLevelCameraPos.X > limitMax.X) nextLevelCameraPos.X = limitMax.X;
                        if (nextLevelCameraPos.Y < limitMin.Y) nextLevelCameraPos.Y = limitMin.Y;
                        else if (nextLevelCameraPos.Y > limitMax.Y) nextLevelCameraPos.Y = limitMax.Y;

                        Vector2 deltaPos = -(nextLevelCameraPos - cameraPos);
                        MoveCamera(deltaSeconds * 2.8f * deltaPos);
                    }
                }

                switch (animationInProgress)
                {
                    case -1:
                        // Step -1 marks the button of Auxiliar.nextLevel, the level just beaten,
                        // as complete, then waits one second.
                        levels[NormalizedLevel() - 1].CompleteLevel();
                        animationInProgress++;
                        TimerActionManager.NewAction(new TimerAction(1f, NextAnimation));
                        break;

                    case 1:
                        // Beating a world's last level moves on to the next world. The flag is
                        // cleared first, so the new map plays no sequence.
                        if (Auxiliar.nextLevel == lastLevelOfThisWorld)
                        {
                            selectedWorld++;
                            Auxiliar.nextLevel++;
                            WorldMap.unlockNextLevelFlag = false;
                            sceneManager.LoadScene(new WorldMap());
                        }
                        else
                        {
                            // levels[NormalizedLevel()] is the button after the beaten level. The
                            // icon closes 3.8 * deltaSeconds of the gap each frame, and once it is
                            // within 8 units step 2 is scheduled. Later frames skip the move
                            // branch, so it is scheduled only once.
                            Vector2 deltaPos = playerIcon.GetPositionNearToLevel(levels[NormalizedLevel()].GetPos()) - playerIcon.GetPos();
                            if (deltaPos.Length() > 8)
                            {
                                playerIcon.Move(deltaPos * 3.8f * deltaSeconds);

                                deltaPos = playerIcon.GetPositionNearToLevel(levels[NormalizedLevel()].GetPos()) - playerIcon.GetPos();

                                if (deltaPos.Length() <= 8)
                                {
                                    TimerActionManager.NewAction(new TimerAction(0.2f, NextAnimation));
                                }
                            }
                        }

                        break;

                    case 2:
                        // Unlocks the next level, advances progress to it and saves, all before
                        // the pre-battle opens in step 4.
                        levels[NormalizedLevel()].UnlockLevel();
                        Auxiliar.nextLevel++;
                        animationInProgress++;
                        unlockNextLevelFlag = false;
                        TimerActionManager.NewAction(new TimerAction(0.2f, NextAnimation));
                        SaveLoadManager.SaveProgress();
                        SaveLoadManager.Save();
                        break;


                    // Opens the pre-battle for the newly unlocked level and releases the lock.
                    // Step 5 has no case, so the sequence ends.
                    case 4:
                        LoadPreBattle(Auxiliar.nextLevel);
                        animationInProgress++;
                        screenLocked = false;
                        break;
                }

            }

            foreach (var e in levels)
            {
                e.Update(deltaSeconds);
            }
        }

        /// <summary>
        /// 1-based index of Auxiliar.nextLevel in this world. For example, in world 2 (first level
        /// 46), level 50 gives 5.
        /// </summary>
        private int NormalizedLevel()
        {
            return Auxiliar.nextLevel - this.firstLevel + 1;
        }

        private int NormalizedLevel(int level)
        {
            return level - this.firstLevel + 1;
        }

        public override void Draw(float deltaSeconds)
        {
            // The map is drawn at the camera position, scaled by both the zoom and the global
            // Auxiliar.scale. The fixed UI is drawn last, so it sits above the map controls.
            map.position = cameraPos;
            map.SetScale(mapScale * Auxiliar.scale);
            map.Draw();

            foreach (var e in levels)
            {
                e.Draw(deltaSeconds);
            }

            playerIcon.Draw();

            settings.Draw(deltaSeconds);
            challengeMode.Draw(deltaSeconds);

            if (nextWorld != null) nextWorld.Draw(deltaSeconds);
            if (previousWorld != null) previousWorld.Draw(deltaSeconds);
        }

        public override void End()
        {
            // Each button is replaced by whatever its Clear call returns.
            settings = settings.Clear();
            preBattle = null;

            mapTexture = null;

            foreach (var e in levels)
            {
                e.Clear();
            }
            levels.Clear();
            levels = null;

            if (nextWorld != null) nextWorld = nextWorld.Clear();
            if (previousWorld != null) previousWorld = previousWorld.Clear();

            if (challengeMode != null) challengeMode = challengeMode.Clear();

            playerIcon.Clear();
            playerIcon = null;
        }



        public override void BackPressed()
        {
            // selectedWorld is left as it is, so opening the map again shows this world.
            sceneManager.LoadScene(new StartScreen());
        }

        //Action
        private int LoadPreBattle(int level)
        {
            // This is the action for the level buttons and for step 4. It reuses the single
            // preBattle overlay by resetting it before each setup. Levels below
            // Auxiliar.LAST_LEVEL are stored in markedLevel so the next Begin centres on them. It
            // always returns 0.
            Battle.LEVEL_GENERATOR = false;

            preBattle.Reset();
            preBattle.Setup(level);
            sceneManager.LoadOverlayScene(preBattle);

            if (level < Auxiliar.LAST_LEVEL)
            {
                markedLevel = level;
            }

            return 0;
        }




    }
}
