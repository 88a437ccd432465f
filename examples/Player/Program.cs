// The host's part of the first scene of the music book: a GameObject with LoadingSceneScript and what its inspector fields point at.
using System;
using UnityEngine;

var loading = new GameObject("LoadingScene");
var script = loading.AddComponent<LoadingSceneScript>();
var text = new GameObject("loadingTxt");
text.transform.SetParent(loading.transform);
script.loadingTxt = text.AddComponent<UnityEngine.UI.Text>();
script.spinner = new GameObject("spinner");
script.spinner.transform.SetParent(loading.transform);

string startScene = Player.Scene;
Player.RunUntil(() => Player.Scene != startScene, 30f);

Console.WriteLine("Loading text: " + script.loadingTxt.text);
Console.WriteLine("Scene reached: " + Player.Scene);
return Player.Scene == startScene ? 1 : 0;
