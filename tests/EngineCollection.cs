using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

// The engine stand-in for tests that run the game's classes in the test process.
public static class EngineScene
{
    // An empty scene on a phone, with fresh persistent data and cache folders.
    public static void Fresh()
    {
        foreach (GameObject go in Engine.AllGameObjects.Where(g => g.transform.parent == null))
        {
            Object.Destroy(go);
        }
        Engine.Step();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("lowpoly-engine-").FullName;
        Application.temporaryCachePath = Path.Combine(Application.persistentDataPath, "cache");
        Screen.SetSize(1242, 2208, 401f);
        SystemInfo.deviceModel = "Android phone";
    }

    public static void Steps(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
    }
}
