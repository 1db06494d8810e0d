/*
 * Plays each challenge bubble through a seeded game session and checks how it ends the run or lets
 * it go on. BringNext starts MainGame, appends the challenge with SpawnChallange and makes five
 * right jumps so the challenge becomes the next bubble. The tests then poll live game objects
 * through WaitUntil, which advances the session in 0.02-second waits. Dead and GameOverShown match
 * text in the printed scene dump. Every helper that calls Run needs a session already set up by
 * Start.
 */
using System;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
    /// <summary>Starts a run with the challenge appended to the row and jumps until it is the next bubble.</summary>
    Block BringNext(PoolID challenge, int seed = 1)
    {
        Start("MainGame", seed);
        BlockManager.Instance.SpawnChallange(challenge);
        // Five right jumps put the appended challenge next, so landing on it gives a score of 6,
        // the value the tests assert.
        for (int i = 0; i < 5; i++) JumpRight();
        return BlockManager.Instance.GetNextBlock();
    }

    bool WaitUntil(Func<bool> condition, float seconds)
    {
        // Steps the session 0.02 seconds between checks until the condition holds or about the
        // given time has passed; the final call decides the result, so a condition met on the last
        // step still counts, e.g. 0.7 seconds allows roughly 35 waits.
        for (float t = 0; t < seconds && !condition(); t += 0.02f) Run("wait 0.02");
        return condition();
    }

    bool Dead()
    {
        // Takes the text ", die (" in the dump as the sign that the pig has died.
        return Run("show").Contains(", die (");
    }

    bool GameOverShown()
    {
        // The game-over screen with its Replay button is expected within 2.1 seconds of the death.
        return Run("wait 2.1", "show").Contains("Replay");
    }

    UIJumpButton Button(string name)
    {
        // Matches the jump button by its GameObject name; Array.Find returns null when no button
        // has that name.
        return Array.Find((UIJumpButton[])UnityEngine.Object.FindObjectsOfType(typeof(UIJumpButton)), b => b.name == name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SpikesKillThePigWhenOutOnLandingOrComingOutUnderIt(bool landWhileOut)
    {
        SpikeSystem spike = BringNext(PoolID.BlockSpike).GetComponent<SpikeSystem>();
        // Times the jump by the spike state: the true case jumps while the spikes are out, the
        // false case while they are in.
        Assert.True(WaitUntil(() => spike.isActive == landWhileOut, 3));
        JumpRight();
        Assert.Equal(6, GameManager.Instance.GetScore());
        if (landWhileOut)
        {
            Assert.True(Dead());
        }
        else
        {
            // Landing while the spikes are in does not kill at once; the pig dies within two
            // seconds, when the spikes come out under it.
            Assert.False(Dead());
            Assert.True(WaitUntil(Dead, 2));
            Assert.True(spike.isActive);
        }
        Assert.True(GameOverShown());
    }

    [Fact]
    public void SwapBubbleFlipsItsLetterUntilThePigLands()
    {
        Block swap = BringNext(PoolID.BlockSwap);
        BlockType first = swap._type;
        // The letter must change and then change back, each within 0.7 seconds, which shows that
        // it alternates on a timer.
        Assert.True(WaitUntil(() => swap._type != first, 0.7f));
        Assert.True(WaitUntil(() => swap._type == first, 0.7f));
        JumpRight();
        // Once the pig stands on it, the swap bubble is the current block, and its letter stays
        // fixed for the next two seconds.
        Assert.Same(swap, BlockManager.Instance.GetCurrentBlock());
        Assert.False(WaitUntil(() => swap._type != first, 2));
        Assert.False(Dead());
    }

    [Theory]
    [InlineData(2, 15)]
    [InlineData(12, 16)] // the 15th jump lands on a challenge
    public void InputSwapRuneSwapsTheButtonsUntilFifteenJumpsEndOnAnEmptyBubble(int seed, int jumpsSwapped)
    {
        BringNext(PoolID.ChangeInput, seed);
        UIJumpButton x = Button("X");
        JumpRight();
        // Landing on the rune exchanges the letters on the buttons named X and O.
        Assert.Equal(BlockType.Otype, x.type);
        Assert.Equal(BlockType.Xtype, Button("O").type);
        // Taps during the swap print the notice but count as no jump, since the score stays 6;
        // button X is then inactive and comes back within 0.6 seconds.
        Assert.Contains("input swapped!", Run("click X", "click O", "wait 0.3", "show"));
        Assert.Equal(6, GameManager.Instance.GetScore());
        Assert.False(x._active);
        Assert.True(WaitUntil(() => x._active, 0.6f));
        int jumps = 0;
        // Jumps right until button X shows its own letter again, capped at 25 jumps so the loop
        // ends. Before each jump it waits up to three seconds for any spike on the next bubble to
        // retract, so no jump dies.
        while (x.type == BlockType.Otype && jumps < 25)
        {
            SpikeSystem spike = BlockManager.Instance.GetNextBlock().GetComponent<SpikeSystem>();
            WaitUntil(() => spike == null || !spike.isActive, 3);
            JumpRight();
            jumps++;
        }
        Assert.Equal(jumpsSwapped, jumps);
        // The swap ends on landing on an empty bubble, and button O has its own letter back.
        Assert.True(BlockManager.Instance.GetCurrentBlock().isEmpty());
        Assert.Equal(BlockType.Otype, Button("O").type);
    }

    [Theory]
    [InlineData(PoolID.Rotate2)]
    [InlineData(PoolID.Rotate3)]
    public void RotatingHazardTouchingTheStandingPigKillsIt(PoolID challenge)
    {
        // The challenge's bubble sits under a parent whose second child holds the rotor and its
        // hazard objects; null hazards are skipped in the wait.
        Transform root = BringNext(challenge).transform.parent;
        RotateChallenge rotor = root.GetChild(1).GetComponent<RotateChallenge>();
        GameObject[] hazards = { rotor.object1, rotor.object2, rotor.object3 };
        // Jumps just after a hazard passed over the bubble's top, so the pig lands between hazards.
        Assert.True(WaitUntil(() => Array.Exists(hazards, h => h != null && h.transform.position.y > 0
            && h.transform.position.x - root.position.x > 0.7f && h.transform.position.x - root.position.x < 0.9f), 4.5f));
        // The pig lands alive and scores, then a hazard coming round reaches it within two
        // seconds.
        JumpRight();
        Assert.Equal(6, GameManager.Instance.GetScore());
        Assert.False(Dead());
        Assert.True(WaitUntil(Dead, 2));
        Assert.True(GameOverShown());
    }

    /// <summary>Lands on the boss bubble, reads the list it shows and waits for the input slots.</summary>
    string[] JoinBossBattle()
    {
        JumpRight();
        string show = Run("wait 1.6", "show");
        Assert.Contains("(Piggy nude)", show);
        // Takes the text after "boss shows: " up to the end of its line and splits it on spaces,
        // e.g. "X O O X" gives four letters.
        string[] list = show.Split("boss shows: ")[1].Split('\n')[0].Split(' ');
        Assert.Equal(4, list.Length);
        // The four empty input slots appear within five seconds once the list has been shown.
        Assert.True(WaitUntil(() => Run("show").Contains("type the list: _ _ _ _"), 5));
        // The count restarts when input begins, and the bar with it.
        Assert.Contains("bubble time: 1.00", Run("wait 0.02", "show"));
        return list;
    }

    [Theory]
    [InlineData("right")]
    [InlineData("wrong")]
    [InlineData("late")]
    [InlineData("late on the bubble reused from the pool")]
    public void BossBattleWantsTheShownListTypedInTime(string typing)
    {
        Block boss = BringNext(PoolID.BlockBoss);
        string[] list = JoinBossBattle();
        // The pool case first wins a battle like the right case, then spawns a second boss,
        // reaches it and fails by waiting, so the timeout is checked on a reused bubble.
        if (typing == "right" || typing.EndsWith("pool"))
        {
            foreach (string letter in list) Run("click " + letter);
            Assert.Contains("(Piggy suit)", Run("wait 0.6", "show"));
            Run("wait 0.5");
            JumpRight();
            // Winning lets the pig jump on, and score 7 is one past the boss bubble.
            Assert.Equal(7, GameManager.Instance.GetScore());
            Assert.False(Dead());
            if (typing == "right") return;
            Run("wait 1");
            // The boss spawned again is the same Block object taken back from the pool; right
            // jumps continue until it is the next bubble.
            BlockManager.Instance.SpawnChallange(PoolID.BlockBoss);
            while (!BlockManager.Instance.GetNextBlock().isHasWizard) JumpRight();
            Assert.Same(boss, BlockManager.Instance.GetNextBlock());
            list = JoinBossBattle();
        }
        if (typing == "wrong")
        {
            // Taps the other letter than the first one in the list, which kills the pig within 0.1
            // seconds.
            Run("click " + (list[0] == "X" ? "O" : "X"), "wait 0.1");
        }
        else
        {
            // Waiting 0.2 seconds short of twice the bubble time leaves the pig alive; 0.4 seconds
            // more passes that mark and kills it.
            game.Wait(BlockManager.Instance._timeAliveBlock * 2 - 0.2f);
            Assert.False(Dead());
            Run("wait 0.4");
        }
        Assert.True(Dead());
        Assert.True(GameOverShown());
    }
}
