/*
 * Lists the anchor positions that text can be aligned to when it is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source
{
    public enum TextOrientation
    {
        left,
        topLeft,
        center,
        right,
        topRight
    }
}
