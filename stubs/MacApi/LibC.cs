// Stand-in for MacApi's POSIX binding (the macOS C library), which is not available here: exit
// ends the process with the given code, as the C library's exit does.
using System;

namespace MacApi.Posix
{
    public static class LibC
    {
        public static void exit(int status)
        {
            Environment.Exit(status);
        }
    }
}
