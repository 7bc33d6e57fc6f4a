// Host/device stand-in: the console program. Starts the phone and the app, then reads commands from
// stdin and prints the screen after each, until `quit`, the end of input or the app is left.
using System;

namespace DeviceHost
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone();
            phone.StartApp();
            phone.WaitIdle();
            Console.WriteLine(phone.Show());
            string line;
            while (!phone.Platform.Left && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                // An empty line answers a prompt with empty text; otherwise it is skipped.
                if (line.Trim().Length == 0 && phone.Dialogs.Pending?.Kind != "prompt")
                    continue;
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line.Trim());
                var problem = phone.Dialogs.Pending != null
                    ? phone.Platform.Run(() => phone.Dialogs.Answer(line.Trim()))
                    : phone.Execute(line);
                if (problem != null)
                    Console.WriteLine(problem);
                phone.WaitIdle();
                if (!phone.Platform.Left)
                    Console.WriteLine(phone.Show());
            }
        }
    }
}
