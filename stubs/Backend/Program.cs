// Stands in for the app's backend server as a program of its own: starts BackendHost on 127.0.0.1 at the
// port given by --urls (default 5080) and runs until stopped.
namespace ObneRia.Backend;

public static class Program
{
    public static void Main(string[] args)
    {
        var url = "http://127.0.0.1:5080";
        var at = Array.IndexOf(args, "--urls");
        if (at >= 0 && at + 1 < args.Length)
        {
            url = args[at + 1];
        }
        using var host = BackendHost.Start(url);
        Console.WriteLine("Backend listening on " + host.Url);
        host.WaitForShutdown();
    }
}
