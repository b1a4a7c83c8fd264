using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RabbitPathTests : Fresh
{
    [Fact]
    public void ExampleRuns()
    {
        Scenes.Start();
        Engine.Run(1);
        Engine.Tap(Scenes.Find("Adventure"));
        Engine.Run(1);
        Assert.Equal("Big Map", SceneManager.GetActiveScene().name);
    }
}
