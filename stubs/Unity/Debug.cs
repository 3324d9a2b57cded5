// Stand-in for Unity: Debug, Input, Application and SerializeField.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
}

public enum KeyCode
{
    K
}

public static class Input
{
    internal static KeyCode? pressed;

    // The host presses a key for the next frame; a key pressed on a terminal counts too.
    public static void Press(KeyCode key) => pressed = key;

    public static bool GetKeyDown(KeyCode key)
    {
        if (pressed == null && !Console.IsInputRedirected && Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.K)
        {
            pressed = KeyCode.K;
        }
        return pressed == key;
    }
}

public static class Application
{
    public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RameEn5e")).FullName;

    public static void Quit()
    {
        foreach (Component component in Engine.objects.SelectMany(o => o.components).Where(c => c.enabled).ToArray())
        {
            Engine.Call(component, "OnApplicationQuit");
        }
    }
}

public class SerializeField : Attribute
{
}
