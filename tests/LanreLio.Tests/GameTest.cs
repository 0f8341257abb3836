// Base of the tests: every test starts on a fresh engine stand-in, with its own persistent-data folder (PlayerPrefs, saves).
using System;
using System.Collections.Generic;
using System.IO;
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

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
