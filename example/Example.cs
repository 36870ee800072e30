using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. Loads Bootstrap and runs the frame loop through the desktop start
/// path to the activation screen, types the code given, presses Submit and prints what the player sees.
/// With --licence-server PORT it runs the licence server stand-in instead.
/// </summary>
public static class Example
{
    public static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--licence-server")
        {
            var server = new LicenceServer(int.Parse(args[1])) { log = line => Console.WriteLine("Licence server stand-in: " + line) };
            Console.WriteLine("Licence server stand-in listening on " + server.Url + " (it refuses every code)");
            Thread.Sleep(Timeout.Infinite);
        }
        if (args.Length != 1)
        {
            Console.WriteLine("Usage: Example.exe ACTIVATION-CODE   (or: Example.exe --licence-server PORT)");
            return 2;
        }

        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene: " + scene.name);
        StartScenes.Register();
        SceneManager.LoadScene("Bootstrap");

        Activate activate = null;
        if (!Run(() => (activate = UnityEngine.Object.FindObjectOfType<Activate>()) != null, 10))
        {
            Console.WriteLine("The activation screen did not show.");
            return 1;
        }
        EngineHost.Frame();
        Console.WriteLine("Activation screen: " + activate.output.text);

        EngineHost.Click(StartScenes.CodeField.x, StartScenes.CodeField.y);
        foreach (char c in args[0])
        {
            activate.codeInput.text += c;
            EngineHost.Frame();
        }
        Console.WriteLine("Typed: " + activate.codeInput.text);
        if (!activate.submitButton.interactable)
        {
            Console.WriteLine("Submit is disabled: the code needs more than 10 characters.");
            return 0;
        }

        EngineHost.Click(StartScenes.SubmitButton.x, StartScenes.SubmitButton.y);
        Console.WriteLine("Submit pressed" + (activate.codeInput.interactable ? "." : ": " + activate.output.text));
        if (!Run(() => activate.codeInput.interactable || activate.successText.activeSelf, 40))
        {
            Console.WriteLine("No reply.");
            return 1;
        }
        Console.WriteLine("Activation screen: " + (activate.successText.activeSelf ? "Activated" : activate.output.text));
        return 0;
    }

    /// <summary>Runs frames at about 60 a second until the condition holds; false after the given seconds.</summary>
    static bool Run(Func<bool> condition, float seconds)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            EngineHost.Frame();
            Thread.Sleep(16);
        }
        return true;
    }
}
