// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, which MonoGame lacks:
// the game only imports the namespace.
namespace Microsoft.Xna.Framework.GamerServices
{
}
