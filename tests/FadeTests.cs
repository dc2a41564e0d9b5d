/*
 * xUnit tests of the full-screen fade on the Main and Intro scenes. They check the Fade sprite's
 * alpha over time, the StaticMethods.InFade flag, whether screen buttons are ignored while a fade
 * runs, and what a tap during the intro's opening fade does.
 */
using Xunit;

public class FadeTests
{
    [Fact]
    public void AFadeTakesItsSpriteFromOneAlphaToTheOtherOverItsTimeWithInFadeOnlyMeanwhile()
    {
        Play play = new Play().Start("Main");
        // 3.5 s is enough for the title's opening fade to end, so InFade is false.
        play.Run("wait 3.5");
        tk2dSprite fade = Play.Find<tk2dSprite>("Fade");
        Assert.False(StaticMethods.InFade());

        // Alpha is about 0.5 at 0.3 s and 1 at 0.6 s, so the fade to black takes about 0.6 s. The
        // fade back to 0 ends by 1.2 s.
        play.Run("click TitleScreenController.Options", "wait 0.3");
        Assert.True(StaticMethods.InFade());
        Assert.InRange(fade.color.a, 0.45f, 0.55f);

        play.Run("wait 0.3");
        Assert.Equal(1f, fade.color.a);
        play.Run("wait 0.6");
        Assert.Equal(0f, fade.color.a);
        Assert.False(StaticMethods.InFade());
    }

    [Fact]
    public void TheFadeOutHidesItsSpriteAtTheEndAndTheFadeInKeepsItShown()
    {
        Play play = new Play().Start("Main");
        play.Run("wait 3.5");

        Assert.False(Play.Shown(Play.Find<tk2dSprite>("Fade").gameObject));
        tk2dSprite logo = Play.Find<TitleScreenController>().spr_title;
        Assert.True(Play.Shown(logo.gameObject));
        Assert.Equal(1f, logo.color.a);
    }

    [Fact]
    public void AScreensButtonIsIgnoredDuringAFade()
    {
        Play play = new Play().Start("Main");
        // Options is clicked at 1 s, during the opening fade, so it is ignored and the main screen
        // is still shown.
        play.Run("wait 1", "click TitleScreenController.Options", "wait 3");
        TitleScreenController title = Play.Find<TitleScreenController>();
        Assert.True(Play.Shown(title.go_main));

        // The second Options click starts a fade. Info and TurnBGM are clicked 0.3 s into it, so
        // both are ignored: no Info screen appears and BGM stays on.
        play.Run("click TitleScreenController.Options", "wait 0.3", "click TitleScreenController.Info", "click TitleScreenController.TurnBGM", "wait 2");
        Assert.True(Play.Shown(title.go_options));
        Assert.False(Play.Shown(title.go_info));
        Assert.True(Save.GetBGMEnable());
    }

    [Fact]
    public void ATapDuringTheIntrosOpeningFadeClearsTheScreenAndTheFadeStopsCountingAtItsPlannedEnd()
    {
        Play play = new Play().Start("Intro");
        // The tap hides the fade sprite and shows the full text at once, yet InFade stays true
        // until its timer runs out within the next 0.6 s.
        play.Run("wait 0.5", "click IntroController.Finish");
        Assert.True(StaticMethods.InFade());
        Assert.False(Play.Shown(Play.Find<IntroController>().spr_fade.gameObject));
        Assert.EndsWith("REVENGE!", Play.Find<IntroController>().txt_text.text);

        play.Run("wait 0.6");
        Assert.False(StaticMethods.InFade());
    }
}
