/*
 * Creates the game, runs its loop, and disposes it when Run returns.
 */
namespace Dominate
{
    static class Program
    {
        static void Main()
        {
            using (Dominate game = new Dominate())
                game.Run();
        }
    }
}
