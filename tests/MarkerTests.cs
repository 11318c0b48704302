/*
 * Checks what each kind of AR marker does when a host reports it found or lost. The logo marker
 * runs an animation with music, colour changes and a Replay button. Another marker plays its own
 * animation and music. The default marker shows its model and collider only while found. Track
 * music is left alone for the first tenth of a second, and a LIMITED status is treated as a loss.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class MarkerTests : GameTest
{
    [Fact]
    public void LogoMarkerPlaysTheLogoAnimationWithItsEventsAndReplay()
    {
        ToGame();
        Run("found " + Program.LogoMarker);
        Assert.Equal("Take 001", Get<Animator>("Logo").state);
        // The waits add up from the found. The music has started by 2 s, the colours have changed
        // by 3.5 s, and Replay shows somewhere between 3.5 and 5.5 s.
        Assert.Contains("Audio: logo-music", Run("wait 2"));
        Material logo = Get<Renderer>("Logo").material;
        Assert.Equal(new Color(1f, 1f, 1f), logo.GetColor("_Color"));
        Assert.Equal(new Color(0.5294117f, 0.5294117f, 0.5294117f), logo.GetColor("_SpecColor"));
        Run("wait 1.5");
        Assert.Equal(new Color(0.698f, 0.698f, 0.698f), logo.GetColor("_Color"));
        Assert.Equal(new Color(0f, 0f, 0f), logo.GetColor("_SpecColor"));
        Assert.False(Engine.Find("Replay").activeSelf);
        Run("wait 2");
        Assert.True(Engine.Find("Replay").activeSelf);

        Run("click Replay");
        // Replay restarts the logo animation, so its time is back near zero. Losing the marker
        // then plays the outro, returns the animator to Idle and hides Replay.
        Assert.InRange(Get<Animator>("Logo").time, 0f, 0.1f);
        Assert.Contains("Audio: music-outro", Run("wait 1", "lost " + Program.LogoMarker));
        Assert.Equal("Idle", Get<Animator>("Logo").state);
        Assert.False(Engine.Find("Replay").activeSelf);
    }

    [Fact]
    public void OtherMarkerBeginsItsAnimationWithMusicAndLostResetsIt()
    {
        ToGame();
        Assert.Contains("Audio: marker-music", Run("found marker-anim"));
        Assert.Equal("Take 001", Get<Animator>("marker-anim-model").state);
        Assert.True(Get<Renderer>("marker-anim-model").enabled);
        Run("lost marker-anim");
        Assert.Equal("Idle", Get<Animator>("marker-anim-model").state);
        Assert.False(Get<Renderer>("marker-anim-model").enabled);
    }

    [Fact]
    public void DefaultMarkerShowsItsContentWhileFound()
    {
        ToGame();
        Assert.False(Get<Renderer>("marker-default-model").enabled);
        Run("found marker-default");
        Assert.True(Get<Renderer>("marker-default-model").enabled && Get<Collider>("marker-default-model").enabled);
        Run("lost marker-default");
        Assert.False(Get<Renderer>("marker-default-model").enabled || Get<Collider>("marker-default-model").enabled);
    }

    [Fact]
    public void MusicIsLeftAloneInTheFirstTenthOfASecond()
    {
        // Without ToGame's 0.2 s wait, both marker events fall inside the first 0.1 s. The
        // countdown still beeps, but no music starts. After one more 0.1 s, a new found starts the
        // intro.
        Run("click Next", "click Start");
        string early = Run("found " + Program.TrackMarker, "lost " + Program.TrackMarker);
        Assert.Contains("Audio: countdown-beep", early);
        Assert.DoesNotContain("music", early);
        Assert.Contains("Audio: music-intro", Run("wait 0.1", "found " + Program.TrackMarker));
    }

    [Fact]
    public void LimitedCountsAsLost()
    {
        ToGame();
        Run("found " + Program.TrackMarker);
        // LIMITED is set directly on the marker's TrackableBehaviour. Its handlers hide the HUD
        // and the AI car just as they do for a loss.
        Get<TrackableBehaviour>(Program.TrackMarker).SetStatus(TrackableBehaviour.Status.LIMITED);
        Assert.False(Engine.Find("HUD").activeSelf);
        Assert.False(Get<Renderer>("AICar").enabled);
    }
}
