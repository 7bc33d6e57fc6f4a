// Host/device stand-in: the phone's dialogs. Forms sends each page alert, action sheet and prompt
// through MessagingCenter once the page is shown; they wait here until answered (by the console's
// next line, or by a test), in the order they came.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceHost
{
    public class Dialog
    {
        public string Kind { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public List<string> Buttons { get; set; }
        public string Placeholder { get; set; }
        internal Action<string> Choose { get; set; }

        public override string ToString()
        {
            var lines = new List<string> { $"-- {Kind}: {Title}" };
            if (!string.IsNullOrEmpty(Message))
                lines.Add("   " + Message);
            if (Kind == "prompt")
                lines.Add($"   type the text for [{Buttons[0]}] (placeholder \"{Placeholder}\"), or [{Buttons[1]}]");
            else
                lines.AddRange(Buttons.Select((b, i) => $"   {i + 1} [{b}]"));
            return string.Join(Environment.NewLine, lines);
        }
    }

    public class Dialogs
    {
        readonly List<Dialog> waiting = new List<Dialog>();

        public Dialog Pending
        {
            get
            {
                lock (waiting)
                    return waiting.FirstOrDefault();
            }
        }

        // Made again after MessagingCenter is cleared (a fresh app in the tests).
        public void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, a) => Add(new Dialog
            {
                Kind = "alert", Title = a.Title, Message = a.Message,
                Buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList(),
                Choose = b => a.SetResult(b == a.Accept)
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, a) => Add(new Dialog
            {
                Kind = "action sheet", Title = a.Title,
                Buttons = a.Buttons.Concat(new[] { a.Destruction, a.Cancel }).Where(b => b != null).ToList(),
                Choose = a.SetResult
            }));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, "Xamarin.SendPrompt", (page, a) => Add(new Dialog
            {
                Kind = "prompt", Title = a.Title, Message = a.Message, Placeholder = a.Placeholder,
                Buttons = new List<string> { a.Accept, a.Cancel },
                Choose = text => a.SetResult(string.Equals(text, a.Cancel, StringComparison.OrdinalIgnoreCase) ? null : text)
            }));
        }

        public void Clear()
        {
            lock (waiting)
                waiting.Clear();
        }

        void Add(Dialog dialog)
        {
            lock (waiting)
                waiting.Add(dialog);
        }

        // Alerts and action sheets take a button's number or text; a prompt takes the text to enter,
        // or its cancel button's text. Returns what is wrong with the answer, or null. Call it on the UI thread.
        public string Answer(string answer)
        {
            var dialog = Pending;
            if (dialog == null)
                return "No dialog is shown.";
            var choice = answer;
            if (dialog.Kind != "prompt")
            {
                choice = int.TryParse(answer, out var n) && n >= 1 && n <= dialog.Buttons.Count
                    ? dialog.Buttons[n - 1]
                    : dialog.Buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
                if (choice == null)
                    return "Answer with one of the dialog's buttons.";
            }
            lock (waiting)
                waiting.Remove(dialog);
            dialog.Choose(choice);
            return null;
        }
    }
}
