#region Using Statements
#endregion

namespace PhoenixForceXNA
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (var game = new PhoenixForce.Game1())
                game.Run();
        }
    }
#endif
}
