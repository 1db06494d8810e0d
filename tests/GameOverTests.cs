/*
 * Drives runs to their game-over screen and checks what the screen offers from saved coins, best
 * score, death count and gift cooldowns, and what its buttons do. Die taps the letter that does
 * not match the next bubble and waits 2.4 seconds, so the screen is up before the dump is taken.
 * Saved values are set through SaveData and PlayerPrefs before the death, because the screen reads
 * them when it is shown. Ads, store and leaderboard appear only as printed lines, which the tests
 * match against the output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest
{
    /// <summary>Taps the wrong letter and returns all printed until the game-over screen is up.</summary>
    string Die()
    {
        // Chooses O when the next bubble is X and X otherwise, so the tap always misses.
        return Run("click " + (BlockManager.Instance.GetNextBlock()._type == BlockType.Xtype ? "O" : "X"), "wait 2.4", "show");
    }

    [Theory]
    [InlineData(150, false)]
    [InlineData(30, false)]
    [InlineData(150, true)]
    public void GameOverOffersUnlockWithEnoughCoinsElseShowsCoinsNeeded(int coins, bool allBought)
    {
        Start("MainGame");
        CharacterData data = Resources.Load<CharacterData>("Datas/DataChar");
        // Marks every character unlocked and saves the list, then starts again so the game reads
        // the saved unlocks.
        if (allBought)
        {
            data.list.ForEach(c => c.isUnlock = true);
            data.SaveData(data);
            Start("MainGame");
        }
        SaveData.SaveCoin(coins);
        // The unlock is offered only with at least Cost coins and something still locked; with a
        // Cost of 100, 150 coins offer it, while 30 coins show CoinsNeeded: 70.
        int cost = data.Cost;
        bool offered = coins >= cost && !allBought;
        JumpWrong();
        while (!GameManager.Instance.gameOverScreen.activeSelf) Run("wait 0.02");
        // A tap on the frame the screen shows comes after its Start has hidden what isn't offered.
        if (!offered) Assert.Equal("no button named Unlock\n", Run("click Unlock"));
        string screen = Run("wait 0.1", "show");
        Assert.Contains("TotalCoins: " + coins, screen);
        Assert.Equal(offered, screen.Contains(" Unlock,"));
        // The shortfall label appears only when coins are short and some character is still
        // locked.
        Assert.Equal(coins < cost && !allBought, screen.Contains("CoinsNeeded: " + (cost - coins)));
        // A run without coins: its reward shows 0 and no x2 offer.
        Assert.Contains("RunCoins: 0", screen);
        Assert.DoesNotContain("WatchX2", screen);
        if (offered)
        {
            // Unlock leads to the SceneUnlock scene.
            Assert.Contains("scene: SceneUnlock", Run("click Unlock", "wait 0.1", "show"));
        }
    }

    [Fact]
    public void NewBestIsSavedAndReportedAndReplayStartsAtZero()
    {
        Start("BeginScene");
        // The run starts from the title screen, whose bubble tap enters the game after a second.
        Run("tap TitleBubble", "wait 1");
        for (int i = 0; i < 3; i++) JumpRight();
        // Three right jumps plus the wrong landing give a score of 4, because the wrong landing
        // also scores.
        string screen = Die();
        // The milestone slider runs from the old best up to the new one.
        Slider slider = Object.FindObjectOfType<ArchivermentScorePanel>().slider;
        // During its animation the slider sits between 1 and 3, and it reaches 4 one second later.
        Assert.InRange(slider.value, 1, 3);
        Run("wait 1");
        Assert.Equal(4, slider.value);
        Assert.Contains("leaderboard: reported 4 to " + GPGSIds.leaderboard_prince_ranking, screen);
        Assert.Contains("Best: 4", screen);
        Assert.Equal(4, SaveData.GetHigh());
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_prince_ranking + ": Local Player", Run("click Leaderboard"));
        // Replay starts the new run at score 0.
        Assert.Contains("Score: 0", Run("click Replay", "wait 0.1", "show"));
        screen = Die();
        // The second run scores 1, below the saved best, so nothing is reported and Best stays 4.
        Assert.DoesNotContain("leaderboard: reported", screen);
        Assert.Contains("RunScore: 1 | Best: 4", screen);
    }

    [Fact]
    public void BestOf100RevealsTheRewardThatUnlocksTheSpecialCharacter()
    {
        Start("MainGame");
        // A saved best of 100 reveals the first reward, while the 300 one stays locked.
        SaveData.SaveHigh(100);
        string special = Resources.Load<CharacterData>("Datas/DataChar").list.Find(c => c.isSpecial).name;
        string screen = Die();
        Assert.Contains("Reward100", screen);
        Assert.DoesNotContain("Locked100", screen);
        Assert.Contains("Locked300", screen);
        // Taking the reward opens TempUnlock with the special character, which becomes selected
        // and is saved unlocked under CharData.
        Assert.Contains("scene: TempUnlock", screen = Run("click Reward100", "wait 0.1", "show"));
        Assert.Contains("CharName: " + special, screen);
        Assert.Equal(special, SaveData.GetSelectedCharacter());
        Assert.True(Singleton<DataHandle>.Instance.LoadData<CharacterData>("CharData").list.Find(c => c.name == special).isUnlock);
    }

    [Theory]
    [InlineData(13, true)]
    [InlineData(12, false)]
    public void RateUsPopupShowsAtThirteenDeaths(int deaths, bool shown)
    {
        Start("MainGame");
        PlayerPrefs.SetInt("DeadTimes", deaths);
        // With a saved count of 13 the popup shows on this death, and with 12 it does not; either
        // way the death raises DeadTimes by one.
        Assert.Equal(shown, Die().Contains("RateText"));
        Assert.Equal(deaths + 1, PlayerPrefs.GetInt("DeadTimes"));
        if (shown)
        {
            // Rate opens the store page and closes the popup.
            Assert.Contains("open url: https://play.google.com/store/apps/", Run("click Rate"));
            Assert.DoesNotContain("RateText", Run("show"));
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RunOfMoreThanFiveCoinsOffersX2ThatAddsThemAgain(bool watched)
    {
        // Seed 42 lays out a row with coins on it; the loop jumps right until more than five coins
        // are collected or 40 jumps have passed.
        Start("MainGame", 42);
        for (int i = 0; i < 40 && GameManager.Instance.coinGetInThisTimes <= 5; i++)
        {
            SpikeSystem spike = BlockManager.Instance.GetNextBlock().GetComponent<SpikeSystem>();
            // Waits out an active spike for up to 3 seconds (150 steps of 0.02) before each jump.
            for (int t = 0; t < 150 && spike != null && spike.isActive; t++) Run("wait 0.02");
            JumpRight();
        }
        string screen = Die();
        // The run ends with 6 coins, already saved, and with the x2 offer shown.
        Assert.Contains("RunCoins: 6", screen);
        Assert.Contains("WatchX2", screen);
        Assert.Equal(6, SaveData.GetCoin());
        // A video closed before its end pays nothing.
        AppodealAds.Unity.Api.Appodeal.closeEarly = !watched;
        Assert.Contains("ad: rewarded video shown", Run("click WatchX2", "wait 0.1"));
        // A full video pays the run's coins again, 6 becoming 12; an early close keeps 6, and the
        // offer disappears in both cases.
        Assert.Equal(watched ? 12 : 6, SaveData.GetCoin());
        Assert.DoesNotContain("WatchX2", Run("show"));
    }

    [Fact]
    public void InterstitialShowsAtTheFourthDeathAcrossReplays()
    {
        Start("MainGame");
        // The death count carries across Replay, so the interstitial shows on the fourth death and
        // on none before it.
        for (int death = 1; death <= 4; death++)
        {
            Assert.Equal(death == 4, Die().Contains("ad: interstitial shown"));
            Run("click Replay", "wait 0.1");
        }
    }

    [Fact]
    public void DailyGiftShowsAfterFiveGameOversFirstUnlocksThenCoinsOncePerDay()
    {
        Start("MainGame");
        // With the counter at 4, this game-over raises it to 5 without a gift, and the next
        // game-over shows the gift.
        PlayerPrefs.SetInt("CoolDownToFirstGift", 4);
        Assert.DoesNotContain(", Gift,", Die());
        Assert.Equal(5, PlayerPrefs.GetInt("CoolDownToFirstGift"));
        Run("click Replay", "wait 0.1");
        Assert.Contains(", Gift,", Die());
        // The first gift plays a rewarded video and then opens TempUnlock to unlock a character.
        string output = Run("click Gift", "wait 0.1", "show");
        Assert.Contains("ad: rewarded video shown", output);
        Assert.Contains("scene: TempUnlock", output);
        Run("click Play", "wait 0.1");
        // A second game-over on the same day shows no gift.
        Assert.DoesNotContain(", Gift,", Die());
        // Setting LastGiftDay to an earlier day makes the gift due again, and this time it pays 50
        // coins and then hides.
        PlayerPrefs.SetString("LastGiftDay", "2000-01-01");
        Run("click Replay", "wait 0.1");
        Assert.Contains(", Gift,", Die());
        int coins = SaveData.GetCoin();
        output = Run("click Gift", "wait 0.1", "show");
        Assert.Contains("ad: rewarded video shown", output);
        Assert.DoesNotContain(", Gift,", output);
        Assert.Equal(coins + 50, SaveData.GetCoin());
    }

    [Fact]
    public void PauseFreezesTimeAndItsMenuSetsSoundRemoveAdsAndPage()
    {
        Start("MainGame");
        SaveData.SaveSoundSetting(true);
        JumpRight();
        // The bar's fill is read before and after a wait to show that time is stopped during the
        // pause.
        Image fill = Object.FindObjectOfType<ProcessBarCustom>().fill;
        Assert.Contains("Sound [on]", Run("click Pause", "show"));
        float frozen = fill.fillAmount;
        Run("wait 1");
        Assert.Equal(frozen, fill.fillAmount);
        Assert.Contains("sound: muted", Run("click Sound", "show"));
        Assert.False(SaveData.GetSoundSetting());
        // The purchase fails in this setup, so the ads feature stays on.
        Assert.Contains("store: purchase of remove_ads failed", Run("click RemoveAds"));
        Assert.True(SaveData.IsHasAdsFeature());
        Assert.Contains("open url: https://www.facebook.com/", Run("click Page"));
        Run("click Resume", "wait 0.5");
        // After Resume the bar drains again.
        Assert.True(fill.fillAmount < frozen);
    }
}
