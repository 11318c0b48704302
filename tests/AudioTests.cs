/*
 * Drives the game through Program's text commands and checks the audio lines it prints and the
 * clips left on the Manager's AudioSources. The tests cover the track music's intro, loop and
 * outro, which source the outro lands on, unassigned effects being skipped, and the effects volume
 * taken from prefs.
 */
using DorbeLix.Managers;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    [Fact]
    public void TrackMusicLoopsAfterTheIntroUntilSpacePlaysTheOutro()
    {
        ToGame();
        Assert.Contains("Audio: music-intro", Run("found " + Program.TrackMarker));
        // The loop is expected 4.1 s after the intro starts. After space, the outro and the Black
        // mixer snapshot follow, and ten more seconds bring no loop.
        Assert.Contains("Audio: music-loop-", Run("wait 4.1"));
        string stop = Run("key space");
        Assert.Contains("Audio: music-outro", stop);
        Assert.Contains("Mixer snapshot: Black", stop);
        Assert.DoesNotContain("Audio: music-loop-", Run("wait 10"));
    }

    [Fact]
    public void SpaceDoesNothingBeforeTheTrackMusic()
    {
        ToGame();
        Assert.DoesNotContain("outro", Run("key space"));
    }

    [Fact]
    public void OutroGoesToTheLogoSourceFirst()
    {
        ToGame();
        // The logo music plays first, so when the track marker is lost the outro is expected on
        // source 1 while source 2 still holds the intro.
        Run("found " + Program.LogoMarker, "wait 1", "found " + Program.TrackMarker, "lost " + Program.TrackMarker);
        AudioSource[] sources = Engine.Find("Manager").GetComponents<AudioSource>();
        Assert.Equal("music-outro", sources[1].clip.name);
        Assert.Equal("music-intro", sources[2].clip.name);
    }

    [Fact]
    public void UnassignedEffectIsSkipped()
    {
        // An empty Run() only moves the output mark, so the final Run() returns just what the two
        // NotSet calls printed.
        Run();
        Manager.Audio.PlayGameFx(AudioSoundFx.NotSet);
        Manager.Audio.PlaySoundFx(AudioSoundFx.NotSet);
        Assert.Equal("", Run());
    }

    [Fact]
    public void EffectsVolumeComesFromThePrefsWithADefaultOfThreeQuarters()
    {
        Assert.Equal(0.75f, Manager.Audio.soundFxVolume);
        // The value is saved before the reset so that the next Program.Start reads 0.3. Only the
        // GameTest constructor clears prefs, and it ran before this change.
        PlayerPrefs.SetFloat("fxVolume", 0.3f);
        PlayerPrefs.Save();
        Engine.Reset();
        Program.Start();
        Assert.Equal(0.3f, Manager.Audio.soundFxVolume);
    }
}
