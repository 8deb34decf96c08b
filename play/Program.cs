// The console program: starts the host, then reads commands from standard input, one a line, and
// prints each answer, until "quit" or the end of the input.
using System;
using System.Text;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            Host host = new Host();
            host.Start();
            host.WaitFor(() => host.SignedIn);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string answer = host.Execute(line);
                if (answer == null) break;
                if (answer.Length > 0) Console.WriteLine(answer);
            }
        }
    }
}
