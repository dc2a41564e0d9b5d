/*
 * Checks SoundController.Instance, which has a music source and an effects source. Turning a
 * switch off mutes a source but does not stop it. Saved switches are applied when the object
 * wakes. The same object stays in place across scene loads. A win fades the music out, and a
 * level's track starts at full volume.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void SwitchingMusicOffInTheOptionsMutesItAtOnceAndOnUnmutes()
    {
        // Music that is turned off keeps playing the TITLE clip, muted.
        Play play = new Play().Start("Main");
        play.Run("wait 3.5", "click TitleScreenController.Options", "wait 1.3", "click TitleScreenController.TurnBGM");
        AudioSource music = SoundController.Instance.audio_bgm;
        Assert.True(music.isPlaying);
        Assert.Equal("TITLE", music.clip.name);
        Assert.True(music.mute);

        play.Run("click TitleScreenController.TurnBGM");
        Assert.False(music.mute);
    }

    [Fact]
    public void ALevelPlaysItsTrackOnTheKeptSoundObjectAndTheWinFadesItOut()
    {
        // The sound object is taken in Main, and after loading a level the same instance is still
        // there.
        Play play = new Play().Start("Main");
        play.Run("wait 1");
        SoundController sound = SoundController.Instance;
        play.Level("LEVEL_01", GameController.CONTROL_TYPE.SWIPE);
        AudioSource music = sound.audio_bgm;
        Assert.Same(sound, SoundController.Instance);
        Assert.True(music.isPlaying);
        Assert.Equal("GAMEPLAY", music.clip.name);

        // Half a second after reaching the goal the volume is partly down. By 1.1 seconds the
        // music has stopped.
        Play.Find<Player>().transform.position = new Vector3(65f, 1f, 0f);
        play.Run("wait 0.5");
        Assert.InRange(music.volume, 0.4f, 0.6f);
        play.Run("wait 0.6");
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void AnEffectIsNotHeardWhileEffectsAreOff()
    {
        // The click on TurnSound plays its own effect, which is already muted.
        Play play = new Play().Start("Main");
        play.Run("wait 3.5", "click TitleScreenController.Options", "wait 1.3", "click TitleScreenController.TurnSound");
        AudioSource effects = SoundController.Instance.audio_sfx;
        Assert.True(effects.isPlaying && effects.mute);

        // Turning effects back on plays the BUTTON clip unmuted.
        play.Run("click TitleScreenController.TurnSound");
        Assert.Equal("BUTTON", effects.clip.name);
        Assert.True(effects.isPlaying && !effects.mute);
    }

    [Fact]
    public void SavedSwitchesAreReadWhenTheSoundObjectWakes()
    {
        Play play = new Play();
        // Switches saved before Start are read at once, with no wait.
        Save.SetBGMEnable(false);
        Save.SetSFXEnable(false);
        play.Start("Main");
        Assert.True(SoundController.Instance.audio_bgm.mute);
        Assert.True(SoundController.Instance.audio_sfx.mute);
    }

    [Fact]
    public void ALevelsTrackCancelsTheFadeOutStartedOnLeavingTheLevelSelect()
    {
        Play play = new Play();
        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.LEVEL_01, b_unlocked = true });
        // Leaving the level select starts a fade-out. The level's track must then play at full
        // volume, 1.
        play.Start("LevelSelect").Run("wait 1", "click LevelSelectController.Next", "wait 1", "click LevelSelectButton.GoToLevel LEVEL_01", "wait 2");
        Assert.Contains("scene LEVEL_01", play.output.ToString());
        AudioSource music = SoundController.Instance.audio_bgm;
        Assert.True(music.isPlaying);
        Assert.Equal("GAMEPLAY", music.clip.name);
        Assert.Equal(1f, music.volume);
    }
}
