/*
 * Shows a connecting message, pauses the console for a fixed delay, then reports completion.
 */
using System;
using System.Threading;

namespace Connect
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.Title = "Connect";

            Console.WriteLine("Connecting to fSharp, this could take a while.");
            // Blocks for 10000 milliseconds, which is ten seconds.
            Thread.Sleep(10000);
            Console.WriteLine();
            Console.WriteLine("Complete");
        }
    }
}
