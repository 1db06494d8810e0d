/*
 * Plays the core loop of the main game: scoring jumps, the bubble row and its pool, challenge
 * generation across levels, bubble time and the progress bar, coins, tutorial hints, the time
 * label and event delivery. Blocks, At and Kind read the live BlockManager: At takes the Block
 * from the first child of the i-th row entry, and Kind names its challenge from the flags it
 * carries. Several tests queue events or call BlockManager directly and then step the engine loop
 * once, to reach states that jumps alone would take long to reach.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// A test-only event that carries a number, so the order of delivery can be recorded.
    /// </summary>
    class Ping : GEvent
    {
        public int n;
    }

    static BlockManager Blocks
    {
        get
        {
            return BlockManager.Instance;
        }
    }

    static Block At(int i)
    {
        // Each row entry is a holder whose first child carries the Block.
        return Blocks._blockList[i].transform.GetChild(0).GetComponent<Block>();
    }

    static string Kind(Block b)
    {
        // A swap bubble is recognized by its SwapTypeSystem component before the flags are
        // checked; a bubble with no flag set counts as plain.
        if (b.GetComponent<SwapTypeSystem>() != null) return "swap";
        return b.isHasSpike ? "spike" : b.isHasChangeInput ? "rune" : b.isHasWizard ? "boss" : b.isHasRotate2 ? "rotate2" : b.isHasRotate3 ? "rotate3" : "plain";
    }

    [Fact]
    public void RightJumpsScoreAndOneWrongLandingEndsTheRunOnce()
    {
        Start("MainGame");
        // Ten saved coins plus the one collected in this run give 11.
        SaveData.SaveCoin(10);
        JumpRight();
        JumpRight();
        Assert.Equal(2, GameManager.Instance.GetScore());
        // After landing, the pig stands over the current bubble, within two decimals.
        Assert.Equal(Blocks.GetCurrentBlockPos().x, Object.FindObjectOfType<Player>().transform.position.x, 2);
        Run("wait 0.6");
        // After 0.6 seconds the coin's animation has ended and the coin is counted.
        Assert.Equal(1, GameManager.Instance.coinGetInThisTimes);
        JumpWrong();
        // The death sets deadTime to 1; two more GameOverEvents queued afterwards leave it at 1,
        // so the run ends only once.
        Assert.Equal(1f, AdManager.Instance.deadTime);
        EventManager.Instance.QueueEvent(new GameOverEvent());
        EventManager.Instance.QueueEvent(new GameOverEvent());
        string falling = Run("wait 1.5", "show");
        Assert.Equal(1f, AdManager.Instance.deadTime);
        Assert.Equal(11, SaveData.GetCoin());
        // During the fall the pig drops below -2 and the death popup shows, but the results are
        // not shown yet.
        Assert.True(Object.FindObjectOfType<Player>().transform.position.y < -2);
        Assert.Contains("DeathPopup", falling);
        Assert.DoesNotContain("RunScore", falling);
        string over = Run("wait 1", "show");
        // Score 3 is two right jumps plus the wrong landing.
        Assert.Contains("RunScore: 3 | Best: 3 | TotalCoins: 11", over);
        Assert.Contains("Replay", over);
    }

    [Fact]
    public void BubbleRowKeepsItsLengthReusesThePoolAndMovesTheArrow()
    {
        Start("MainGame");
        GameObject start = Blocks._blockList[0];
        JumpRight();
        // The bubble left behind plays its burst animation.
        Assert.Equal("bubble-play bust", start.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        GameObject left = Blocks._blockList[0];
        bool back = false;
        for (int i = 0; i < 10; i++)
        {
            JumpRight();
            Run("wait 0.5");
            // The row holds six bubbles after every jump.
            Assert.Equal(6, Blocks._blockList.Count);
            Vector3 arrow = Blocks.arrow.transform.position;
            // The arrow hangs 0.8 units above the next bubble.
            Assert.Equal(Blocks.GetNextBlockPos() + new Vector3(0, 0.8f, 0), arrow);
            // The pig rests right on top of its bubble (radii 0.3 + 0.5), not a little higher after each landing.
            Assert.Equal(0.8f, Object.FindObjectOfType<Player>().transform.position.y, 5);
            // By the second pass the first holder left behind is inactive, back in the pool; back
            // records whether it is reused in the row.
            if (i == 1) Assert.False(left.activeSelf);
            back |= Blocks._blockList.Contains(left);
        }
        Assert.True(back);
    }

    [Fact]
    public void ChallengesComeLaterAndEndlessModeGoesOnAfterTheLastLevel()
    {
        Start("MainGame");
        List<string> made = new List<string>();
        for (int i = 0; i < 400; i++)
        {
            int count = Blocks._blockList.Count;
            // Each call appends exactly one bubble, and its kind is recorded.
            Blocks.CreateRandomBlock();
            Assert.Equal(count + 1, Blocks._blockList.Count);
            made.Add(Kind(At(count)));
        }
        // The first 12 bubbles are plain, all seven kinds appear within 240 bubbles, and
        // challenges still appear after 250.
        Assert.All(made.Take(12), kind => Assert.Equal("plain", kind));
        Assert.Equal(new[] { "boss", "plain", "rotate2", "rotate3", "rune", "spike", "swap" }, made.Take(240).Distinct().OrderBy(k => k));
        Assert.Contains(made.Skip(250), kind => kind != "plain");
    }

    [Fact]
    public void StandingTooLongBurstsTheBubbleAndTheBarShowsTheTimeLeft()
    {
        Start("MainGame");
        JumpRight();
        // After one jump the bubble time has dropped from 3 by 0.025.
        Assert.Equal(3f - 0.025f, Blocks._timeAliveBlock, 3);
        Run("wait 1.5");
        float half = Object.FindObjectOfType<ProcessBarCustom>().fill.fillAmount;
        // After 1.5 of about 2.975 seconds the fill is near half.
        Assert.InRange(half, 0.35f, 0.55f);
        JumpRight();
        // A new landing refills the bar.
        Assert.InRange(Object.FindObjectOfType<ProcessBarCustom>().fill.fillAmount, 0.85f, 1f);
        GameObject here = Blocks._blockList[0];
        Run("wait 2.5");
        // deadTime is still 0 at 2.5 seconds and is 1 by 3 seconds, once the bubble time has run
        // out.
        Assert.Equal(0f, AdManager.Instance.deadTime);
        Run("wait 0.5");
        Assert.Equal(1f, AdManager.Instance.deadTime);
        Run("wait 1");
        Assert.False(here.activeSelf);
        Assert.True(Object.FindObjectOfType<Player>().transform.position.y < 0);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BubbleTimeHasAFloorNearTwoAndIsCutAtScore300(bool endless)
    {
        Start("MainGame");
        // In the endless case the block count is raised to 1000.
        if (endless) Blocks._blockCount = 1000;
        // Queues 300 landings on the next bubble and delivers them in a single step, so the score
        // reaches 300 at once.
        for (int i = 0; i < 300; i++) EventManager.Instance.QueueEvent(new JumpInBlockEvent(At(1)));
        EngineLoop.Step();
        Assert.Equal(300, GameManager.Instance.GetScore());
        float floor = Blocks._timeAliveBlock;
        // By then the bubble time has stopped falling, close to 2.
        Assert.InRange(floor, 1.97f, 2.001f);
        JumpRight();
        // At score 300 the time is divided by 1.5 (2 becomes about 1.333), the clock effect plays
        // and the bar speed becomes 4; the next jump keeps that time without dividing it again.
        Assert.Equal(floor / 1.5f, Blocks._timeAliveBlock, 3);
        Assert.Equal("clock2-xuathien", Blocks.clockEffect.AnimationName);
        Assert.Equal(4f, Object.FindObjectOfType<ProcessBarCustom>().speed);
        JumpRight();
        Assert.Equal(floor / 1.5f, Blocks._timeAliveBlock, 3);
    }

    [Fact]
    public void ACoinIsCountedAfterItsAnimationAndSavedWithTheRun()
    {
        Start("MainGame");
        JumpRight();
        // Jumps to the next bubble by its letter without waiting for the coin animation to finish.
        Run("click " + (At(1)._type == BlockType.Xtype ? "X" : "O"), "wait 0.2");
        // At 0.2 seconds the coin is not yet counted.
        Assert.Contains("Coins: 0", Run("show"));
        JumpWrong(); // the run ends before the coin's animation does
        Run("wait 0.5");
        // Once its animation ends the coin is counted and saved, even though the run is already
        // over.
        Assert.Contains("Coins: 1", Run("show"));
        Assert.Equal(1, GameManager.Instance.coinGetInThisTimes);
        Assert.Equal(1, SaveData.GetCoin());
        // The collected coin is destroyed; a coin put back in the pool after it is still handed out again.
        GameObject coin = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Coin);
        // Lets the new coin play for 0.2 seconds before deactivating it, which returns it to the
        // pool, and the pool then hands back the same object.
        Run("wait 0.2");
        coin.SetActive(false);
        Assert.Same(coin, PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Coin));
    }

    [Fact]
    public void TutorialHintsShowTheNextLetterOnTheFirstThreeRuns()
    {
        Start("MainGame");
        // Each run ends in a death and a Replay; TutorialTimes counts runs up to 3, and the
        // tutorial shows on those runs only.
        for (int run = 1; run <= 4; run++)
        {
            Run("wait 0.1");
            Tutorial tutorial = Object.FindObjectOfType<Tutorial>();
            Assert.Equal(run <= 3, tutorial.tutorial.activeSelf);
            Assert.Equal(System.Math.Min(run, 3), PlayerPrefs.GetInt("TutorialTimes"));
            if (run <= 3)
            {
                JumpRight();
                string hint = Blocks.GetNextBlock()._type == BlockType.Otype ? "O" : "X";
                // Exactly one hint line is printed, and it names the letter of the next bubble.
                Assert.Equal(new[] { "hint: tap " + hint }, Run("show").Split('\n').Where(line => line.StartsWith("hint")));
            }
            JumpWrong();
            Run("wait 2.5", "click Replay");
        }
    }

    [Fact]
    public void TimeLabelCountsTheRunAndStopsAtItsEnd()
    {
        Start("MainGame");
        Run("wait 2.5");
        // The label counts whole seconds, so 2.5 seconds shows 2.
        Assert.Contains("TimeLabel: Time : 2", Run("show"));
        JumpWrong();
        // After the death the label stays at 2.
        Assert.Contains("TimeLabel: Time : 2", Run("wait 2", "show"));
        Run("wait 1", "click Replay");
        // Replay restarts the count from zero, so 1.5 seconds shows 1.
        Assert.Contains("TimeLabel: Time : 1", Run("wait 1.5", "show"));
    }

    [Fact]
    public void EventManagerDeliversInOrderAndSurvivesRemovalDuringDelivery()
    {
        Start("MainGame");
        List<int> got = new List<int>();
        EventManager.EventDelegate<Ping> second = e => got.Add(-e.n);
        EventManager.EventDelegate<Ping> first = null;
        // first records each number, removes second when it receives 2 and queues 4 when it
        // receives 3.
        first = e =>
        {
            got.Add(e.n);
            if (e.n == 2) EventManager.Instance.RemoveListener(second);
            if (e.n == 3) EventManager.Instance.QueueEvent(new Ping { n = 4 });
        };
        EventManager.Instance.AddListener(first);
        EventManager.Instance.AddListener(second);
        for (int i = 1; i <= 3; i++) EventManager.Instance.QueueEvent(new Ping { n = i });
        // Queued events wait for the next engine step.
        Assert.Empty(got);
        EngineLoop.Step();
        // Events arrive in queue order and each one reaches the listeners in the order they were
        // added: 1 reaches both, 2 reaches first, which removes second before second gets it, and
        // 3 reaches first only.
        Assert.Equal(new[] { 1, -1, 2, 3 }, got);
        EngineLoop.Step();
        // The event queued during delivery arrives on the following step.
        Assert.Equal(4, got.Last());
        JumpRight();
        // The first jump hides the shop button and removes it from the dump.
        Assert.Equal("HideShop", Object.FindObjectOfType<UIMainGame>().GetComponent<Animator>().currentState);
        Assert.DoesNotContain("Shop", Run("show"));
        JumpRight();
        Assert.Equal(2, GameManager.Instance.GetScore());
    }

    [Fact]
    public void ProgressBarMovesTowardItsProcessAtItsSpeed()
    {
        Start("MainGame");
        ProcessBarCustom bar = Object.FindObjectOfType<ProcessBarCustom>();
        bar.SetCurrentProcess(0.5f);
        Run("wait 0.1");
        // From full, the fill moves toward 0.5 at about 2 per second: 0.8 after 0.1 seconds.
        Assert.Equal(0.8f, bar.fill.fillAmount, 2);
        Run("wait 0.16");
        // By 0.26 seconds the fill stops at 0.5 and does not go past it.
        Assert.Equal(0.5f, bar.fill.fillAmount, 3);
        bar.SetCurrentProcess(2f);
        Run("wait 0.1");
        // A target above 1 is approached at the same rate, 0.5 to 0.7 in 0.1 seconds.
        Assert.Equal(0.7f, bar.fill.fillAmount, 2);
        bar.SetCurrentProcess(0f);
        // ResetBar sets both the fill and the process back to 1.
        bar.ResetBar();
        Assert.Equal(1f, bar.fill.fillAmount);
        Assert.Equal(1f, bar.GetCurrentProcess());
        bar.SetCurrentProcess(0f);
        // A disabled bar keeps its fill even though its target is 0.
        bar.enabled = false;
        Run("wait 0.2");
        Assert.Equal(1f, bar.fill.fillAmount);
    }
}
