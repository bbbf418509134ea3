/*
 * Plays frame-range animations on a sprite sheet. Animations are registered under integer ids, and
 * Play picks one and resets its frame and timer. UpdateAnimation, which Draw calls before
 * StaticDraw, turns elapsed time into whole frame steps, adds spin to rotation and fires the end
 * callback. GotoAndStop sets playing to false and holds one frame. Playback state lives in
 * current, currentID, frame, frameTimer, playing and onEnd.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ResourceManager;

namespace PhoenixForce.Source.Basics.Sprites
{
    public class SpriteAnimated : SimpleSpriteSheet
    {
        /// <summary>
        /// The frame range is inclusive from firstFrame to lastFrame, and spin is added to the
        /// sprite's rotation per second of playback.
        /// </summary>
        public class Animation
        {
            public int firstFrame, lastFrame;
            public float framesPerSecond;
            public bool loop;
            public float spin;

            public Animation(int firstFrame, int lastFrame, float framesPerSecond, bool loop, float spin)
            {
                this.firstFrame = firstFrame;
                this.lastFrame = lastFrame;
                this.framesPerSecond = framesPerSecond;
                this.loop = loop;
                this.spin = spin;
            }
        }

        /// <summary>
        /// RegisterAnimation overwrites an existing id, and Play throws KeyNotFoundException for an
        /// id that was never registered.
        /// </summary>
        public Dictionary<int, Animation> animations;

        Animation current;
        int currentID;
        int frame;
        float frameTimer;
        bool playing;
        Action onEnd;

        public SpriteAnimated()
        {
            animations = new Dictionary<int, Animation>();
        }

        public SpriteAnimated(string textureName, Vector2 position, int originXHalfScale = 1, int originYHalfScale = 1)
            : base(textureName, position, originXHalfScale, originYHalfScale)
        {
            animations = new Dictionary<int, Animation>();
            SetFrame(0);
        }

        /// <summary>
        /// Stores the caller's dictionary itself, replacing any registered animations, and reads
        /// the sheet data before SetFrame(0) picks frame 0.
        /// </summary>
        public void LateSetup(string textureName, Dictionary<int, Animation> animations, int originXHalfScale, int originYHalfScale)
        {
            ReadXML(textureName, originXHalfScale, originYHalfScale);
            texture = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>(textureName);
            this.animations = animations;
            SetScale(1);
            color = Color.White;
            SetFrame(0);
        }

        public void RegisterAnimation(int id, int firstFrame, int lastFrame, float framesPerSecond = 30, bool loop = true, float spin = 0)
        {
            animations[id] = new Animation(firstFrame, lastFrame, framesPerSecond, loop, spin);
        }

        /// <summary>
        /// onEnd is replaced before the early return, so calling Play with the id already playing
        /// swaps or clears the callback but keeps frame and timer; restart true forces a reset.
        /// </summary>
        public void Play(int id, bool restart = false, Action onEnd = null)
        {
            this.onEnd = onEnd;
            if (!restart && playing && current != null && currentID == id)
                return;

            current = animations[id];
            currentID = id;
            frame = current.firstFrame;
            frameTimer = 0;
            playing = true;
            SetFrame(frame);
        }

        public void GotoAndStop(int frame)
        {
            playing = false;
            this.frame = frame;
            SetFrame(frame);
        }

        /// <summary>
        /// frameTimer counts whole frames owed, and any fraction carries over. At 30 fps a 0.1 s
        /// step adds 3, so the loop advances three frames. A looping animation fires onEnd each
        /// time it wraps back to firstFrame. A non-looping one fires it once on reaching lastFrame.
        /// </summary>
        public void UpdateAnimation(float deltaSeconds)
        {
            if (!playing)
                return;

            rotation += current.spin * deltaSeconds;
            frameTimer += deltaSeconds * current.framesPerSecond;
            // Checking playing ends the loop once a non-looping animation stops, so surplus ticks
            // cannot fire onEnd again; an onEnd that calls Play switches current mid-loop.
            while (playing && frameTimer >= 1)
            {
                frameTimer -= 1;
                if (frame < current.lastFrame)
                    frame++;
                else if (current.loop)
                    frame = current.firstFrame;

                if (frame == current.lastFrame && !current.loop)
                    playing = false;

                if (frame == current.firstFrame || !playing)
                {
                    if (onEnd != null)
                        onEnd();
                }
            }
            // The sheet frame is set once, after all steps, with the final frame.
            SetFrameNoHit(frame);
        }

        public void Draw(float deltaSeconds)
        {
            UpdateAnimation(deltaSeconds);
            StaticDraw();
        }

        /// <summary>
        /// Passes 0.5 to CreateHitBox, where SwitchButton passes 1.
        /// </summary>
        public void CreateMinorHitBox()
        {
            CreateHitBox(0.5f);
        }
    }
}
