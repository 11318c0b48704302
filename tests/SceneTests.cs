/*
 * Walks through scene flow: the splash timer and its Next button, the introduction shown only on
 * the first run, the menu's info panel, website link and start, the game's Back button, and the
 * game scene setting Vuforia's component factory.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void SplashLoadsTheMenuAfterThreeSeconds()
    {
        // The menu is not yet loaded at 2.9 s but is loaded by 3.1 s, and the splash panel is gone
        // by then.
        Run("wait 2.9");
        Assert.Null(Engine.Find("MenuPanel"));
        Assert.Contains("Scene GameMenu", Run("wait 0.2"));
        Assert.Null(Engine.Find("SplashPanel"));
    }

    [Fact]
    public void NextLoadsTheMenuAtOnceAndStopsTheTimer()
    {
        Assert.Contains("Scene GameMenu", Run("click Next"));
        Assert.DoesNotContain("Scene GameMenu", Run("wait 4"));
    }

    [Fact]
    public void IntroductionShowsOnTheFirstRunOnly()
    {
        Run("click Next");
        Assert.True(Get<Canvas>("IntroductionPanel").enabled);
        Run("click IntroClose");
        Assert.False(Get<Canvas>("IntroductionPanel").enabled);

        // Prefs survive Engine.Reset here because only the constructor clears them. The second
        // start therefore keeps the introduction closed.
        Engine.Reset();
        Program.Start();
        Run("click Next");
        Assert.False(Get<Canvas>("IntroductionPanel").enabled);
    }

    [Fact]
    public void MenuOpensInfoTheWebsiteAndTheGame()
    {
        Run("click Next", "click IntroClose", "click Info");
        Assert.True(Get<Canvas>("InfoPanel").enabled);
        Run("click InfoClose");
        Assert.False(Get<Canvas>("InfoPanel").enabled);
        Assert.Contains("Open URL: https://example.com/", Run("click Website"));
        Assert.Contains("Scene GameMain", Run("click Start"));
    }

    [Fact]
    public void BackLoadsTheMenuWithoutTheIntroduction()
    {
        ToGame();
        Run("found " + Program.TrackMarker);
        Assert.Contains("Scene GameMenu", Run("click Back"));
        Assert.False(Get<Canvas>("IntroductionPanel").enabled);
    }

    [Fact]
    public void FactoryStarterSetsTheComponentFactory()
    {
        // The factory is cleared first, so the assertion can only pass if entering the game scene
        // sets it.
        BehaviourComponentFactory.Instance = null;
        ToGame();
        Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
    }
}
