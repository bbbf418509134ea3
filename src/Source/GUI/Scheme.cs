/*
 * Control scheme ids, as stored in Auxiliar.controlScheme.
 */
namespace PhoenixForce.Source.GUI
{
    public static class Scheme
    {
        public const int KeyBoard = 0;
        public const int Mouse = 1;
    }
}
