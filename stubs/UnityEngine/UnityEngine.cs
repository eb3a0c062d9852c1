// Stand-in for the Unity engine and the Android activity behind it: only what the game scripts and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

    public static void DestroyImmediate(GameObject obj)
    {
        obj.destroyed = true;
        obj.components.ForEach(c => c.destroyed = true);
        Engine.objects.Remove(obj);
    }

    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    public static T[] FindObjectsOfType<T>() =>
        Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    public readonly Transform transform;
    public bool activeSelf { get; private set; } = true;
    internal readonly List<Component> components = new();
    internal bool kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        // Unity runs Awake as soon as a component is added to an active object, whereas this stub
        // only attaches it; scene components are woken later by Engine.Load.
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        Engine.objects.Where(g => g.activeSelf && g.tag == tag).ToArray();

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
}

public class Transform : Component
{
    public Vector3 position;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
}

public class MonoBehaviour : Component
{
    internal bool started;

    public static void print(object message) => Debug.Log(message);

    public void StartCoroutine(string methodName) =>
        Engine.StartCoroutine(this, (System.Collections.IEnumerator)Engine.Call(this, methodName));
}

public class AudioSource : Component
{
}

public class HideInInspector : Attribute
{
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Mathf
{
    public static float Floor(float f) => MathF.Floor(f);
}

public static class Time
{
    public static float timeScale = 1;
}

public enum KeyCode
{
    Escape
}

public static class Input
{
    internal static KeyCode? down, up;

    public static bool GetKeyDown(KeyCode key) => down == key;
    public static bool GetKeyUp(KeyCode key) => up == key;
}

// Keeps its values as text in a key/value file, so that they outlive the run.
public static class PlayerPrefs
{
    const string path = "PlayerPrefs.txt";
    static Dictionary<string, string> values;

    static Dictionary<string, string> Values => values ??= File.Exists(path)
        ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
        : new();

    static void Set(string key, IFormattable value)
    {
        Values[key] = value.ToString(null, CultureInfo.InvariantCulture);
        File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
    }

    static double Get(string key) =>
        double.TryParse(Values.GetValueOrDefault(key), CultureInfo.InvariantCulture, out double d) ? d : 0;

    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetInt(string key, int value) => Set(key, value);
    public static float GetFloat(string key) => (float)Get(key);
    public static int GetInt(string key) => (int)Get(key);

    public static void DeleteAll()
    {
        Values.Clear();
        File.Delete(path);
    }
}

public static class Application
{
    /// <summary>
    /// Unlike Unity, whose Quit ends the player, this prints a line and sets Engine.quit, so the
    /// example's command loop stops.
    /// </summary>
    public static void Quit()
    {
        Console.WriteLine("Application.Quit");
        Engine.quit = true;
    }
}

public class WaitForEndOfFrame
{
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The Android activity: each method called on it is printed and kept in Engine.androidCalls.
public class AndroidJavaObject : IDisposable
{
    /// <summary>
    /// Unity reads the named Java static field, whereas this stub ignores the name and returns a
    /// new object; its Call only prints and records the method name.
    /// </summary>
    public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();

    public void Call(string methodName, params object[] args)
    {
        Console.WriteLine("Android: " + methodName);
        Engine.androidCalls.Add(methodName);
    }

    public void Dispose()
    {
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className)
    {
    }
}
