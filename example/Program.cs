// The start: plays one path a player takes and prints what each screen shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Engine.Run(1);
        Show();
        // The taps follow one path: Adventure opens the Big Map, whose letter tiles Scenes.BigMap
        // names "Letter A" to "Letter Z".
        Tap("Adventure");
        Tap("Letter A");
        Engine.Run(1);
        // Scenes.Find gives null when no active object is named Rabbit, so this line needs the
        // Small Map to be built by now.
        Console.WriteLine("The rabbit hops to step " + RabbitController.step + ", at " + Scenes.Find("Rabbit").transform.position);
        Tap("Rabbit");
    }

    static void Tap(string name)
    {
        Console.WriteLine("> tap " + name);
        Engine.Tap(Scenes.Find(name));
        Engine.Run(1);
        Show();
    }

    static void Show()
    {
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "] " + string.Join(" | ", Scenes.Texts()));
    }
}
