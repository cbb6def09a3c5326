// Stands in for the Android device a person holds: it starts the app from its launcher through the Android
// stand-in (AndroidHost), takes one command a line on standard input, and after each, once the app has
// settled, prints the screen (AndroidHost.Describe) and the dialogs, toasts and loading the app shows.
// Commands: tap ID | type ID TEXT | item ID N | choose TEXT | back | js JSON | push PAGE [JSON] | open URL | quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.Views;
using Android.Webkit;
using AndroidStandIn;
using Microsoft.AppCenter.Push;

namespace ObneRia.Device
{
    public static class Program
    {
        static int shownSeen, errorsSeen, intentsSeen;

        static UserDialogsStandIn Dialogs => (UserDialogsStandIn)UserDialogs.Instance;

        public static void Main() => Run(Console.In, Console.Out);

        // Starts the app and runs the commands until quit or the end of input, writing each screen.
        public static void Run(TextReader input, TextWriter output)
        {
            shownSeen = Dialogs.Shown.Count;
            errorsSeen = intentsSeen = 0;
            AndroidHost.Launch(typeof(ObneRia.Droid.Resource));
            output.Write(Screen());
            string line;
            while ((line = input.ReadLine()?.Trim()) != null && line != "quit")
            {
                if (line.Length == 0)
                    continue;
                output.WriteLine("> " + line);
                try
                {
                    if (!Do(line))
                        output.WriteLine("! nothing happened (hidden, disabled or not offered)");
                }
                catch (Exception e)
                {
                    var error = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    output.WriteLine($"! {error.GetType().Name}: {error.Message}");
                    Console.Error.WriteLine(error);
                }
                output.Write(Screen());
            }
            AndroidHost.Reset();
        }

        static bool Do(string line)
        {
            var (command, rest) = Split(line);
            switch (command)
            {
                case "tap":
                    return AndroidHost.Click(rest);
                case "type":
                    var (id, text) = Split(rest);
                    AndroidHost.EnterText(id, text);
                    return true;
                case "item":
                    var (list, n) = Split(rest);
                    return AndroidHost.ClickListItem(list, int.Parse(n));
                case "choose":
                    return Dialogs.Choose(rest) || AndroidHost.ClickText(rest);
                case "back":
                    if (!Dialogs.Dismiss())
                        AndroidHost.Back();
                    return true;
                case "js":
                    AndroidHost.CallJavascriptInterface(ShownWebView(), "android", "postMessage", rest);
                    return true;
                case "push":
                    var (page, json) = Split(rest);
                    var push = new PushNotificationReceivedEventArgs { CustomData = { ["page"] = page } };
                    if (json.Length > 0)
                        push.CustomData["data"] = json;
                    AndroidHost.Invoke(() => Push.Deliver(push));
                    return true;
                case "open":
                    AndroidHost.OpenLink(rest);
                    return true;
                default:
                    throw new InvalidOperationException("Commands: tap ID | type ID TEXT | item ID N | choose TEXT | back | js JSON | push PAGE [JSON] | open URL | quit");
            }
        }

        static (string, string) Split(string text)
        {
            var space = text.IndexOf(' ');
            return space < 0 ? (text, "") : (text.Substring(0, space), text.Substring(space + 1).Trim());
        }

        // The id name of the web view with a page on the top window (a shown one first; its page's script
        // runs while the app still keeps it hidden).
        static string ShownWebView()
        {
            return AndroidHost.Invoke(() =>
            {
                var root = AndroidHost.Dialogs.LastOrDefault()?.Window.DecorView ?? AndroidHost.CurrentActivity?.Window.DecorView;
                var web = All(root).OfType<WebView>().Where(w => w.Url != null).OrderBy(w => w.IsShown).LastOrDefault()
                    ?? throw new InvalidOperationException("No web view has a page");
                return AndroidHost.NameOfId(web.Id);
            });
        }

        static IEnumerable<View> All(View view)
        {
            if (view == null)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var child in All(group.GetChildAt(i)))
                        yield return child;
        }

        // Waits until the app has settled (nothing loading, the screen unchanged for a moment; at most
        // 20 s), then gives the screen and what appeared since the last one.
        static string Screen()
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            var quietSince = DateTime.UtcNow;
            string last = null;
            while (DateTime.UtcNow < end)
            {
                var snapshot = Task.Run(Snapshot);
                if (!snapshot.Wait(end - DateTime.UtcNow))
                    return "[the app's main thread does not answer]" + Environment.NewLine;
                if (snapshot.Result != last)
                {
                    last = snapshot.Result;
                    quietSince = DateTime.UtcNow;
                }
                else if (!Dialogs.IsLoading && DateTime.UtcNow - quietSince > TimeSpan.FromMilliseconds(600))
                    break;
                Thread.Sleep(100);
            }
            shownSeen = Dialogs.Shown.Count;
            errorsSeen = AndroidHost.Errors.Count;
            intentsSeen = AndroidHost.SentIntents.Count;
            return last;
        }

        static string Snapshot()
        {
            var text = new StringBuilder(AndroidHost.Describe());
            if (Dialogs.IsLoading)
                text.AppendLine($"[loading{(Dialogs.LoadingTitle != null ? " \"" + Dialogs.LoadingTitle + "\"" : "")}]");
            switch (Dialogs.Current)
            {
                case AlertConfig alert:
                    text.AppendLine($"[alert \"{alert.Title}\" \"{alert.Message}\"] choose: {alert.OkText}");
                    break;
                case ActionSheetConfig sheet:
                    var options = sheet.Options.Select(o => o.Text).Concat(sheet.Cancel != null ? new[] { sheet.Cancel.Text } : new string[0]);
                    text.AppendLine($"[action sheet \"{sheet.Title}\"] choose: {string.Join(" | ", options)}");
                    break;
            }
            foreach (var toast in Dialogs.Shown.ToArray().Skip(shownSeen).OfType<ToastConfig>())
                text.AppendLine($"[toast \"{toast.Message}\"]");
            foreach (var intent in AndroidHost.SentIntents.Skip(intentsSeen))
                text.AppendLine($"[another app gets {intent}]");
            foreach (var error in AndroidHost.Errors.Skip(errorsSeen))
                text.AppendLine($"[crash {error.GetType().Name}: {error.Message}]");
            return text.ToString();
        }
    }
}
