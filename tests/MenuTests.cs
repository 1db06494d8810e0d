/*
 * Checks the scenes that come before a run: the splash with its one-time story, the title's
 * sign-in, sound setting and tap to play, and the title's animated props, plus the block ranges of
 * the level design asset. Scene reads the active scene's name after commands have advanced the
 * session. Start without a scene opens Splash, and a later Start in the same test reuses the same
 * data folder, so state saved by the first start carries over.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static string Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void SplashShowsStoryOnlyOnFirstStartThenTitle()
    {
        Start();
        // The splash lasts about three seconds: it is still shown at 2.9 seconds and gives way to
        // the story at 3.1 on the first start.
        Run("wait 2.9");
        Assert.Equal("Splash", Scene());
        Run("wait 0.2");
        Assert.Equal("Story", Scene());
        Run("click Play");
        Assert.Equal("BeginScene", Scene());
        // A second start on the same data skips the story and goes straight to the title.
        Start();
        Run("wait 3.1");
        Assert.Equal("BeginScene", Scene());
    }

    [Fact]
    public void TitleSignsInSetsSoundOnceKeepsMuteAndTapStartsGame()
    {
        Start("BeginScene");
        // The first title start signs in and saves sound as on.
        Assert.Contains("sign-in: Local Player", Run("wait 0.1"));
        Assert.True(SaveData.GetSoundSetting());
        SaveData.SaveSoundSetting(false);
        // A saved mute is kept and applied on the next start.
        Start("BeginScene");
        Assert.Contains("sound: muted", Run("wait 0.1", "show"));
        Assert.False(SaveData.GetSoundSetting());
        Run("tap TitleBubble");
        // The first tap removes the title bubble, so a second tap finds nothing; the game scene
        // loads after half a second.
        Assert.Contains("nothing to tap", Run("tap TitleBubble"));
        Assert.Equal("BeginScene", Scene());
        Run("wait 0.5");
        Assert.Equal("MainGame", Scene());
    }

    [Fact]
    public void FlyingPigFallsWhenItsBubbleIsTapped()
    {
        Start("BeginScene");
        Run("wait 0.5");
        FlyPigAfterDead fly = UnityEngine.Object.FindObjectOfType<FlyPigAfterDead>();
        float y = fly.pigAnim.transform.position.y;
        // Tapping the flying pig's bubble plays the hit animation and the burst effect, drops the
        // pig by more than one unit and removes the bubble from the dump.
        Run("tap FlyingPigBubble", "wait 0.5");
        Assert.Equal("hit", fly.pigAnim.AnimationName);
        Assert.True(fly.bustEffect.gameObject.activeSelf);
        Assert.True(fly.pigAnim.transform.position.y < y - 1);
        Assert.DoesNotContain("FlyingPigBubble", Run("show"));
    }

    [Fact]
    public void BackgroundChangesAfterThreeLoopsAndWraps()
    {
        Start("BeginScene");
        Spine.Unity.SkeletonAnimation background = UnityEngine.Object.FindObjectOfType<BackGroundSwitch>().GetComponent<Spine.Unity.SkeletonAnimation>();
        // Each step waits the given seconds and then expects the named animation, going from day
        // through sunset and night back to day over 6.2 seconds in all.
        foreach (string step in new[] { "1.4 day", "0.2 day-to-sunset", "1 sunset", "1.2 sunset-to-night", "1 night", "0.9 night-to-day", "0.5 day" })
        {
            string[] part = step.Split(' ');
            Run("wait " + part[0]);
            Assert.Equal(part[1], background.AnimationName);
        }
    }

    [Fact]
    public void BeachBallBouncesAboveTheWater()
    {
        Start("BeginScene");
        Transform ball = UnityEngine.Object.FindObjectOfType<ZippyWater2DBeachBall>().transform;
        float low = float.MaxValue, high = float.MinValue;
        // Samples the ball's height every 0.2 seconds for 10 seconds to find its lowest and
        // highest points.
        for (int i = 0; i < 50; i++)
        {
            Run("wait 0.2");
            low = Math.Min(low, ball.position.y);
            high = Math.Max(high, ball.position.y);
        }
        Assert.True(high > -1.5f, "highest " + high);
        Assert.True(low > -2.3f, "lowest " + low);
    }

    [Fact]
    public void LevelRangesFollowTheOrderOfLevels()
    {
        LevelDesign design = Resources.Load<LevelDesign>("Datas/LevelDesign");
        Assert.True(design._levels.Count >= 32);
        Level first = design._levels[0], twelfth = design._levels[11];
        // Ranges are counted in blocks in list order: the first level covers 1 to 6 and the
        // twelfth 67 to 73.
        Assert.Equal(new[] { 1, 6, 67, 73 }, new[] { design.GetStartBlockLevel(first), design.GetFinishBlockLevel(first), design.GetStartBlockLevel(twelfth), design.GetFinishBlockLevel(twelfth) });
        design._levels.Remove(twelfth);
        design._levels.Insert(0, twelfth);
        // With the twelfth level moved to the front it covers 1 to 7, and the first level shifts
        // to 8 to 13.
        Assert.Equal(new[] { 1, 7, 8, 13 }, new[] { design.GetStartBlockLevel(twelfth), design.GetFinishBlockLevel(twelfth), design.GetStartBlockLevel(first), design.GetFinishBlockLevel(first) });
    }
}
