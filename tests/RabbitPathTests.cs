/*
 * Checks the small map's rabbit path. EnterLevel loads Big Map and taps a letter tile. The test
 * follows the saved step for letter C from the rabbit's hop to its lesson to the level reward,
 * then checks that a replay starts over without paying out again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RabbitPathTests : Fresh
{
    static Vector3 At(string name) { return Scenes.Find(name).transform.position; }

    static void EnterLevel(string letter)
    {
        SceneManager.LoadScene("Big Map");
        Engine.Run(0.5f);
        Engine.Tap(Scenes.Find("Letter " + letter));
        Engine.Run(0.6f);
    }

    [Fact]
    public void RabbitHopsToSavedStepOpensItsLessonAndRewardsOnce()
    {
        Scenes.Start();
        // Saved step 2 for level index 2, letter C, so the rabbit starts at Step 1 and hops to
        // Step 2 within 1.5 s.
        PlayerPrefs.SetInt("unlock small 2", 2);
        EnterLevel("C");
        Assert.Equal("Small Map", SceneManager.GetActiveScene().name);
        Assert.Equal(At("Step 1").x, At("Rabbit").x);
        Engine.Run(1.5f);
        Assert.Equal(At("Step 2").x, At("Rabbit").x);

        Engine.Tap(Scenes.Find("Rabbit"));
        Engine.Run(0.6f);
        Assert.Equal("Writing", SceneManager.GetActiveScene().name);
        Assert.Equal(2, DrawPlaceHolder.selected);
        RabbitController.FinishStep(2);
        Assert.Equal(3, PlayerPrefs.GetInt("unlock small 2"));

        // Finishing step 4 completes the level: the next Small Map load shows the reward, saves 5
        // and pays 1 gem and 5 stars.
        RabbitController.FinishStep(4);
        SceneManager.LoadScene("Small Map");
        Engine.Run(1);
        Assert.True(Scenes.Find("Complete Popup").GetComponent<Animator>().GetBool("show"));
        Assert.True(Scenes.Find("Reward").activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("unlock small 2"));
        Assert.Equal(1, PlayerPrefs.GetInt("gem"));
        Assert.Equal(5, PlayerPrefs.GetInt("star"));

        // A replay of the finished level starts at step 0 and earns nothing at its end.
        EnterLevel("C");
        Assert.Equal(0, RabbitController.step);
        RabbitController.FinishStep(4);
        SceneManager.LoadScene("Small Map");
        Engine.Run(1);
        Assert.False(Scenes.Find("Complete Popup").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("gem"));
        Assert.Equal(5, PlayerPrefs.GetInt("star"));
    }
}
