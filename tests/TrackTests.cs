/*
 * Tests the race on the track marker. Found shows the HUD and starts the intro and countdown. The
 * AI car waits for "go", then follows its path facing ahead, with engine pitch that follows the
 * pace. Its pace changes only from the 17th checkpoint, depending on AIManager.AIMode. The gantry
 * and lane lights turn green for each passing car and red after a timer that each pass restarts.
 * Lost resets the HUD, countdown, car and pace.
 */
using System;
using DorbeLix.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrackTests : GameTest
{
    /// <summary>
    /// The found starts the countdown, and 3.1 s carries the race past "go", which sounds within
    /// 2.9 s.
    /// </summary>
    private void StartRace()
    {
        ToGame();
        Run("found " + Program.TrackMarker, "wait 3.1");
    }

    [Fact]
    public void TrackMarkerRunsTheCountdownThenTheRaceAndLostResetsIt()
    {
        ToGame();
        Vector3 start = Get<Transform>("AICar").position;
        string found = Run("found " + Program.TrackMarker);
        Assert.True(Engine.Find("HUD").activeSelf);
        Assert.Contains("Audio: music-intro", found);
        Assert.Contains("Audio: countdown-beep", found);
        Assert.Contains("Audio: countdown-go", Run("wait 2.9"));
        Assert.Equal(start, Get<Transform>("AICar").position);
        // The car is still at its start when "go" sounds and only moves during the next second.
        // After lost, the car is expected back at its start within a second.
        Run("wait 1");
        Assert.NotEqual(start, Get<Transform>("AICar").position);

        Assert.Contains("Audio: music-outro", Run("lost " + Program.TrackMarker));
        Assert.False(Engine.Find("HUD").activeSelf);
        Assert.Equal("Idle", Get<Animator>("Countdown").state);
        Assert.False(Get<Renderer>("AICar").enabled);
        Run("wait 1");
        Assert.Equal(start, Get<Transform>("AICar").position);
    }

    [Fact]
    public void AiCarFollowsThePathFacingAheadWithThePitchOfItsPace()
    {
        StartRace();
        for (int i = 0; i < 17; i++) Run("checkpoint 1");
        Run("wait 10");
        // Pitch is expected to follow pace linearly. For example, at a pace of 0.5 it is 0.9 +
        // 0.525 × 0.5 = 1.1625.
        Assert.Equal(0.9f + 0.525f * Manager.Score.speed, Get<AudioSource>("AICar").pitch, 0.001f);

        Vector3 from = Get<Transform>("AICar").position;
        Run("wait 0.1");
        Vector3 to = Get<Transform>("AICar").position;
        Assert.Equal(1f, to.magnitude, 0.1f);
        float heading = MathF.Atan2(to.x - from.x, to.z - from.z) * 180f / MathF.PI;
        // Adding 540 before the second modulo keeps C#'s signed remainder positive and maps the
        // difference into −180 to 180. For example, a heading of 10 and a yaw of 350 give (−340 +
        // 540) % 360 − 180 = 20.
        float off = ((heading - Get<Transform>("AICar").rotation.eulerAngles.y) % 360f + 540f) % 360f - 180f;
        Assert.InRange(off, -15f, 15f);
    }

    /// <summary>
    /// Expected paces after 17 checkpoints are 17 × 0.059 × 1.1 ≈ 1.103 for Race and 17 × 0.059 ×
    /// 0.9 ≈ 0.903 for Enabler. Constant keeps the starting 0.5.
    /// </summary>
    [Theory]
    [InlineData(AIManager.AIMode.Race, 17 * 0.059 * 1.1)]
    [InlineData(AIManager.AIMode.Enabler, 17 * 0.059 * 0.9)]
    [InlineData(AIManager.AIMode.Constant, 0.5)]
    public void PaceChangesOnlyAfterTheSeventeenthCheckpointAndResetRestoresIt(AIManager.AIMode mode, double pace)
    {
        StartRace();
        Get<AIManager>("AICar").mode = mode;
        for (int i = 0; i < 16; i++) Run("checkpoint 1");
        Run("wait 2");
        Assert.Equal(0.5, Manager.Score.speed, 0.0001);
        // Twenty seconds give the pace time to settle within 0.005 of its target.
        Run("checkpoint 1", "wait 20");
        Assert.Equal(pace, Manager.Score.speed, 0.005);

        Run("lost " + Program.TrackMarker);
        Assert.Equal(0.5, Manager.Score.speed, 0.0001);
    }

    [Fact]
    public void AiCarPassingTheGantryTurnsItAndLaneLightBGreenThenRed()
    {
        StartRace();
        // By 4.5 s into the race, the AI car has passed the gantry silently, turned it and LightB
        // to the first colour, and been counted. Two seconds later both show the second colour.
        Assert.DoesNotContain("Audio: gantry", Run("wait 4.5"));
        Assert.Equal("Green", Get<Renderer>("Gantry").material.name);
        Assert.Equal(Get<Image>("LightB").color, (Color)new Color32(0x27, 0xE8, 0x33, 0xFF));
        Assert.Equal(1, Manager.Score.vehicles);
        Run("wait 2");
        Assert.Equal("Red", Get<Renderer>("Gantry").material.name);
        Assert.Equal(Get<Image>("LightB").color, (Color)new Color32(0xF9, 0x15, 0x2F, 0xFF));
    }

    [Fact]
    public void OnlyThePlayerCarSoundsAndEachCarRestartsTheRedTimer()
    {
        ToGame();
        Run("found " + Program.TrackMarker);
        Assert.DoesNotContain("Audio: gantry", Run("move AICar 1 0 0"));
        Run("wait 1");
        Assert.Contains("Audio: gantry", Run("move PlayerCar 1 0 0"));
        Assert.Equal(Get<Image>("LightA").color, (Color)new Color32(0x27, 0xE8, 0x33, 0xFF));
        // The AI car's pass came 1 s before the player car's. The gantry is still green 2.25 s
        // after the first pass and turns red only 1.85 s after the second, so the later pass
        // restarted the timer.
        Run("wait 1.25");
        Assert.Equal("Green", Get<Renderer>("Gantry").material.name);
        Run("wait 0.6");
        Assert.Equal("Red", Get<Renderer>("Gantry").material.name);
        Assert.Equal(Get<Image>("LightA").color, (Color)new Color32(0xF9, 0x15, 0x2F, 0xFF));
        Assert.Equal(Get<Image>("LightB").color, (Color)new Color32(0xF9, 0x15, 0x2F, 0xFF));
    }

    [Fact]
    public void HudShowsTheSpeedTheVehicleCountAndTheWheelPress()
    {
        ToGame();
        Run("found " + Program.TrackMarker, "move AICar 1 0 0");
        // The needle's z angle is expected to be −180 times the pace, which is −90 while the pace
        // is still the starting 0.5.
        Assert.Equal(-180f * 0.5f, Get<Transform>("Needle").rotation.eulerAngles.z);
        Assert.Equal("1 Vehicles", Get<Text>("Vehicles").text);
        Assert.Contains("HudPanel: Got wheel press", Run("click Wheel"));
    }
}
