// Host helpers for the music book's first screens: the loading screen run as the previous screen, the scenes as they hold
// their scripts, and the shop stand-in reached through UNITY_HOSTS.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public abstract class MusicBookHost : TestHost
{
    protected ShopServer shop;
    protected AgeSelectorScript age;
    protected panelDescargasScript panel;

    protected MusicBookHost()
    {
        // The DownloadsManager singleton lives in a static field. Clearing it stops one test's
        // instance from reaching the next.
        typeof(DownloadsManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public override void Dispose()
    {
        // The shop server is shut before the base class cleans up.
        if (shop != null) shop.Dispose();
        base.Dispose();
    }

    /// <summary>Starts the shop stand-in (zips from persistentDataPath/server) and points the book and bucket hosts at it.</summary>
    protected ShopServer Shop()
    {
        Directory.CreateDirectory(ZipFolder);
        shop = new ShopServer(ShopServer.FreePort(), ZipFolder);
        shop.AddAccount("ana@example.com", "clave1");
        shop.Start();
        // UNITY_HOSTS maps the book host and the S3 host to the local server's port.
        Environment.SetEnvironmentVariable("UNITY_HOSTS", "books.example=127.0.0.1:" + shop.Port + ",s3-eu-west-1.amazonaws.com=127.0.0.1:" + shop.Port);
        return shop;
    }

    protected string ZipFolder { get { return Path.Combine(dataPath, "server"); } }

    /// <summary>A book zip on the shop's bucket holding one small file.</summary>
    protected void PutZip(string book)
    {
        // The zip holds a single entry, libro.pdf.
        using (var zip = ZipFile.Open(Path.Combine(ZipFolder, book + ".zip"), ZipArchiveMode.Create))
        using (var w = new StreamWriter(zip.CreateEntry("libro.pdf").Open())) w.Write("%PDF-1.4");
    }

    /// <summary>The loading screen, run until it loads AgeSelectorScene (a first start: database made, language "undefined");
    /// a user given is then saved, as the log-in leaves it.</summary>
    protected void FirstRun(CurrentUser user = null)
    {
        var loading = Make<LoadingSceneScript>("LoadingScene");
        loading.loadingTxt = Make<Text>("loadingTxt", loading.gameObject);
        loading.spinner = new GameObject("spinner");
        Xunit.Assert.True(Player.RunUntil(() => Player.Scene == "AgeSelectorScene", 10f));
        // The user is saved after the loading screen has made the database.
        if (user != null) new DBManager().saveUser(user);
    }

    /// <summary>AgeSelectorScene: the level screen with its fade, its log-in panels and its (closed) download panel; one frame runs.</summary>
    protected void LevelScreen()
    {
        var fade = Build<PanelFade>("fade", null);
        age = Build<AgeSelectorScript>("AgeSelector", a =>
        {
            a.fadeController = fade;
            a.userPanel = Closed("userPanel");
            a.userPanelState = Closed("userPanelState");
        });
        // Built inactive, so the panel starts closed.
        panel = Build<panelDescargasScript>("downloadPanel", p => { p.forImages = age; p.fadeController = fade; }, false);
        age.downloadPanel = panel.gameObject;
        Player.Frame();
    }

    static GameObject Closed(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>The books the CuadernoDescargado table holds.</summary>
    protected static List<string> Recorded()
    {
        var db = new SQLite4Unity3d.SQLiteConnection(Path.Combine(Application.persistentDataPath, "tempDatabase.db"), SQLite4Unity3d.SQLiteOpenFlags.ReadWrite);
        return db.Query<CuadernoDescargado>("SELECT * FROM CuadernoDescargado").ConvertAll(c => c.cuaderno);
    }

    /// <summary>What a scene holds: a GameObject with the script, each public object field left unset pointing at a child named
    /// after it (lists: three), set up before the script wakes.</summary>
    protected static T Build<T>(string name, Action<T> setup, bool active = true) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        // AddComponent on an inactive object delays Awake until SetActive, after setup and Fill
        // have run.
        go.SetActive(false);
        var script = go.AddComponent<T>();
        if (setup != null) setup(script);
        Fill(script);
        go.SetActive(active);
        return script;
    }

    static void Fill(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            Type item = list ? t.GetGenericArguments()[0] : t;
            object now = f.GetValue(c);
            // Skips fields that are not Unity objects and fields already set. An empty list counts
            // as unset.
            if (!typeof(UnityEngine.Object).IsAssignableFrom(item) || (now != null && !(list && ((IList)now).Count == 0))) continue;
            if (!list) { f.SetValue(c, Part(item, f.Name, c.gameObject)); continue; }
            var items = (IList)Activator.CreateInstance(t);
            // Lists get three parts, named after the field plus 0, 1 and 2.
            for (int i = 0; i < 3; i++) items.Add(Part(item, f.Name + i, c.gameObject));
            f.SetValue(c, items);
        }
    }

    static object Part(Type t, string name, GameObject parent)
    {
        // Textures become 4 by 4 Texture2D objects, not children.
        if (typeof(Texture).IsAssignableFrom(t)) return new Texture2D(4, 4) { name = name };
        // Other asset types are left null.
        if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return null;
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        if (t == typeof(GameObject)) return go;
        // Selectables get an Image added to their object before the Selectable itself.
        if (typeof(Selectable).IsAssignableFrom(t)) go.AddComponent<Image>();
        var part = go.AddComponent(t);
        // Only the game's own scripts are filled in turn; Unity components keep their defaults.
        if (t.Assembly == typeof(AgeSelectorScript).Assembly) Fill(part);
        return part;
    }
}
