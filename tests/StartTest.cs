/*
 * Plays the start menu twice: Quit must set the host's quit flag; Start must show a faint loading
 * overlay while scene 0 remains active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTest
{
    [Fact]
    public void StartFadesToTheDungeonAndQuitEndsTheProgram()
    {
        Play.Start(1);
        Example.Do("click Quit");
        Assert.True(Host.quit);

        Play.Start(1);
        Image loading = Play.Get<Image>("LoadingScreen");
        Assert.False(loading.enabled);
        Example.Do("click Start");
        Assert.True(loading.enabled);
        Assert.InRange(loading.color.a, 0.05f, 0.2f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // After one second, scene 1 must be active and contain Cyrus.
        Host.Wait(1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("Cyrus"));
    }
}
