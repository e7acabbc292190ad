using System;
using System.IO;
using UnityEngine;
using XLua;

/// <summary>
/// The host: a screen, a main camera and a canvas, then the Lua file given on the command line
/// runs and the player ticks frames for the given seconds.
/// Usage: dotnet run --project example -- main.lua [seconds]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Example <file.lua> [seconds]");
            return 2;
        }
        float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;

        var cameraGo = new GameObject("Main Camera");
        cameraGo.tag = "MainCamera";
        var camera = cameraGo.AddComponent<Camera>();
        camera.orthographic = true;
        cameraGo.transform.position = new Vector3(0, 0, -10);
        var canvasGo = new GameObject("Canvas", typeof(RectTransform));
        canvasGo.AddComponent<Canvas>();

        using (var env = new LuaEnv())
        {
            try
            {
                env.DoString(File.ReadAllText(args[0]), Path.GetFileName(args[0]));
                Player.Run(seconds);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return 1;
            }
        }
        return 0;
    }
}
