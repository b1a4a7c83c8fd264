// The start: plays one path a player takes and prints what each screen shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Show();
        Tap("Adventure");
        Tap("Letter A");
        Engine.Run(1.5f);
        Console.WriteLine("The rabbit stands on step " + RabbitController.step + " at " + Scenes.Find("Rabbit").transform.position);
        Tap("Rabbit");
    }

    static void Tap(string name)
    {
        Engine.Run(1);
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
