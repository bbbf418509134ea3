/*
 * Keeps short-lived particles in a fixed 600-slot ring buffer, with `first` as the oldest entry
 * and `size` as the count. OneTimeSetup must allocate the buffer, and LevelSetup must load the
 * textures, before Create, Update or Draw are used. Create appends at the tail. Update moves every
 * particle, counts down its life, and then drops expired particles from the head. All particles
 * start with the same life, so they expire in the order they were created. Draw shrinks each
 * particle as its remaining life runs out.
 */
using ResourceManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source
{
    static class ParticlesMachine
    {
		const int MAX_SIZE = 600;

        /// <summary>
        /// Life in frames, not seconds; it also scales the drawing from 1 down to 0.
        /// </summary>
        public const byte MAX_TIME_LEFT = 35;

        struct TinyParticle
        {
            public Vector2 position, speed;
            /// <summary>
            /// A byte life keeps each entry small; ID selects one of the N_PARTICLES textures.
            /// </summary>
            public byte timeLeft, ID;
        }

        const int N_PARTICLES = 7;

        static TinyParticle[] particles;
        static int first, size;
		static Texture2D[] textures;
		static Vector2 ORIGIN = new Vector2(8,8);

        public static void OneTimeSetup()
        {
            particles = new TinyParticle[MAX_SIZE];
        }

        public static void LevelSetup()
		{
			textures = new Texture2D[N_PARTICLES];
			for(int i = 0; i < N_PARTICLES; i++)
			{
				textures[i] = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>("Particles/particle" + i);
			}
		}

        public static void Create(byte textureID, Vector2 position, Vector2 speed)
        {
            // At most 599 particles are kept, so a full buffer never makes the tail index equal
            // the head, where the loops would read it as empty.
            if (size == MAX_SIZE - 1) return;

            // Wraps past the end of the array: with first = 598 and size = 3, the new particle
            // goes into slot 1.
            int pos = (first + size) % MAX_SIZE;
            particles[pos].ID = textureID;
            particles[pos].position = position;
            particles[pos].speed = speed;
            particles[pos].timeLeft = MAX_TIME_LEFT;
            ++size;
        }

        public static void Update(float deltaSeconds)
        {
            if (size > 0)
            {
                int end = (first + size) % MAX_SIZE;
                for (int i = first; i != end; i = (i + 1) % MAX_SIZE)
                {
                    // Speed is added once per call, so motion is per frame and deltaSeconds is not
                    // used.
                    particles[i].position += particles[i].speed;
                    --particles[i].timeLeft;
                }

                bool exit;
                // Removes particles only from the head, which is enough because the oldest
                // particles expire first.
                do
                {
                    exit = false;
                    if(particles[first].timeLeft <= 0 && size > 0){
                        exit = true;
                        first = (first + 1) % MAX_SIZE;
                        --size;
                    }
                }while(exit);
            }
        }

        public static void Draw()
        {
            int end = (first + size) % MAX_SIZE;
            for (int i = first; i != end; i = (i + 1) % MAX_SIZE)
            {
                // The ORIGIN of (8, 8) is the pivot for drawing and scaling. Positions are
                // multiplied by Auxiliar.scale, and the size shrinks linearly, for example to 0.5
                // at timeLeft 17.
                ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(textures[particles[i].ID], particles[i].position*Auxiliar.scale, null, Color.White, 0, ORIGIN, ((float)particles[i].timeLeft)/MAX_TIME_LEFT, SpriteEffects.None, 0);
            }
        }

        public static void DeactivateAll()
        {
            // Empties the buffer by resetting the count; old slot contents are overwritten by
            // later Create calls.
            size = 0;
        }
    }
}
