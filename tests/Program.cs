using System;

namespace Tests
{
    /// <summary>
    /// Run as a program, this assembly prints what CommandLineUtils reads from its own command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine(CommandLineUtils.GetCommandLineValue("-host"));
            Console.WriteLine(CommandLineUtils.HasCommandLineArg("-stresstest"));
            Console.WriteLine(CommandLineUtils.TryGetCommandLineValueInt("-fakeClientsCount", out int count) ? count.ToString() : "none");
            return 0;
        }
    }
}
