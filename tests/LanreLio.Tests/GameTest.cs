// Base of the tests: every test starts on a fresh engine stand-in, with its own persistent-data folder (PlayerPrefs, saves).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using StandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "lanrelio-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> Logs = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("LANRELIO_PERSISTENT_DATA_PATH", DataPath);
        Engine.Reset();
        Engine.LogSink = (type, message) => Logs.Add(message);
    }

    /// Steps the engine until done() holds, bounded in real time (web replies arrive in the background).
    protected static bool WaitFor(Func<bool> done, double realSeconds = 10)
    {
        var until = DateTime.UtcNow.AddSeconds(realSeconds);
        while (!done())
        {
            if (DateTime.UtcNow > until) return false;
            Engine.Step();
            Thread.Sleep(2);
        }
        return true;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
