/*
 * Lists the colour effects a sprite can have drawn on it, with none meaning no effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.Basics.Sprites
{
    public enum ColorMods
    {
        none,
        burn,
        blink,
        freeze
    }
}
