// Test helpers: a fresh engine, a fresh persistent data folder and a fresh GameState for each test.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public abstract class TestHost : IDisposable
{
    protected readonly string dataPath;

    protected TestHost()
    {
        // A new folder per test, so no saved data is shared between tests.
        dataPath = Path.Combine(Path.GetTempPath(), "unity-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        // Cleared so values set by an earlier test don't carry over.
        Environment.SetEnvironmentVariable("UNITY_HOSTS", null);
        Environment.SetEnvironmentVariable("UNITY_PICKED_IMAGE", null);
        Player.Reset();
        Debug.Echo = false;
        Debug.ClearLines();
        // Clears the GameState singleton through reflection so the next GameState.Instance is
        // built fresh.
        typeof(GameState).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>A GameObject with a component, under an optional parent.</summary>
    protected static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    public virtual void Dispose()
    {
        Player.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
