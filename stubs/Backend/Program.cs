// Stand-in for the bookmaker's server: standalone entry point.
// dotnet run --project stubs/Backend -- [--urls http://127.0.0.1:5080] [--seed path/seed.json | path/seed.json]
// Env: BACKEND_URL (address), BACKEND_SEED (seed file). Default seed: seed.json beside the assembly.
namespace Backend;

public static class Program
{
    public static void Main(string[] args)
    {
        string url = Environment.GetEnvironmentVariable("BACKEND_URL"), seed = Environment.GetEnvironmentVariable("BACKEND_SEED");
        for (int i = 0; i < args.Length; i++)
        {
            if ((args[i] == "--urls" || args[i] == "--url") && i + 1 < args.Length) url = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) seed = args[++i];
            else if (!args[i].StartsWith("--")) seed = args[i];
        }
        var app = Server.Start(string.IsNullOrEmpty(seed) ? null : seed, string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080" : url.Split(';')[0]);
        Console.WriteLine("Backend stand-in listening on " + app.BaseUrl());
        app.WaitForShutdown();
    }
}
