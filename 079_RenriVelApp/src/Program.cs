/*
 * Entry point forwarding arguments to RenriVel.Program.Main, passing its result to LibC.exit.
 */
namespace RenriVel.App
{
    public class Program
    {
        public static void Main(string[] args)
        {
            MacApi.Posix.LibC.exit(RenriVel.Program.Main(args));
        }
    }
}
