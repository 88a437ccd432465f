// Stand-in of the host's part of Unity: runs frames on simulated time and acts as a finger (Press/Move/Release/Tap);
// the finger reaches a tk2dUIItem, as tk2d does, only through an enabled collider of its object holding the point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>Raised when a scene is loaded: the host builds what the scene holds (objects made here belong to it).</summary>
        public static event Action<string> SceneLoaded;
        internal static void RaiseSceneLoaded(string name) { SceneLoaded?.Invoke(name); }

        public static string Scene { get { return Engine.activeScene; } }
        public static IList<Exception> Exceptions { get { return Engine.exceptions; } }

        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-5f) Engine.Frame();
        }

        /// <summary>Runs frames until the condition holds or the simulated time runs out; answers the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Engine.Frame();
            }
            return true;
        }

        /// <summary>Drops every object, the time, the input, the scene state, the recorded URL/quit and the in-memory prefs.</summary>
        public static void Reset() { Reset(""); }
        public static void Reset(string scene)
        {
            Engine.Reset();
            Engine.activeScene = scene;
            if (scene != "") Engine.loadedScenes.Add(scene);
            Time.Reset();
            Input.Reset();
            Camera.mainCamera = null;
            Application.Reset();
            PlayerPrefs.Reload();
            SceneLoaded = null;
        }

        static GameObject pressed;

        public static void Press(GameObject target) { Press(target.transform.position, target); }
        public static void Press(Vector3 position) { Press(position, null); }
        static void Press(Vector3 position, GameObject target)
        {
            Input.SetPointer(position, TouchPhase.Began);
            pressed = target;
            if (target != null)
            {
                var item = target.GetComponent<tk2dUIItem>();
                if (item != null && item.isActiveAndEnabled && target.GetComponents<Collider>().Any(c => c.HoldsXY(position))) item.SimulateDown();
            }
            Engine.Frame();
        }

        /// <summary>Moves the held finger (a drag) to a point or onto an object, one frame.</summary>
        public static void Move(GameObject target) { Move(target.transform.position); }
        public static void Move(Vector3 position)
        {
            Input.SetPointer(position, TouchPhase.Moved);
            Engine.Frame();
        }

        public static void Release(GameObject target) { Release(target.transform.position, target); }
        public static void Release(Vector3 position) { Release(position, null); }
        static void Release(Vector3 position, GameObject target)
        {
            Input.SetPointer(position, TouchPhase.Ended);
            GameObject down = pressed;
            pressed = null;
            var item = down == null ? null : down.GetComponent<tk2dUIItem>();
            if (item != null) item.SimulateRelease(target == null || target == down);
            Engine.Frame();
        }

        public static void Tap(GameObject target)
        {
            Press(target);
            Release(target);
        }
    }
}
