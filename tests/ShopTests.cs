/*
 * Checks the shop, the unlock scenes and the store against saved coins and character data. Chars
 * loads the shipped character asset and reads the saved unlocks onto it, so Unlocked lists the
 * names as saved. Open seeds coins and extra unlocks under a first Start, saves them and then
 * starts the requested scene, which reads them. Store payment is set with AnswerPaid before the
 * scene that buys.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    static string Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    /// <summary>The character list as saved: the shipped asset with the saved unlocks read onto it.</summary>
    static CharacterData Chars()
    {
        CharacterData data = Resources.Load<CharacterData>("Datas/DataChar");
        data.LoadData(data);
        return data;
    }

    static string Unlocked()
    {
        return string.Join(" ", Chars().list.Where(c => c.isUnlock).Select(c => c.name));
    }

    /// <summary>Starts the scene on saved data: coins, and these characters unlocked besides the first.</summary>
    string Open(string scene, int coins = 0, params string[] unlocked)
    {
        // The first Start gives SaveData a session to write into, and the second Start opens the
        // scene on that data.
        Start();
        SaveData.SaveCoin(coins);
        CharacterData data = Chars();
        // The |= keeps characters that are already unlocked, such as Piggy.
        foreach (Character c in data.list) c.isUnlock |= unlocked.Contains(c.name);
        data.SaveData(data);
        Start(scene);
        return Run("wait 0.1", "show");
    }

    [Theory]
    [InlineData(99, false)]
    [InlineData(100, true)]
    public void ShopButtonNotifiesAndShopOffersUnlockFromHundredCoins(int coins, bool enough)
    {
        // At 100 coins the shop button shows a notice and the shop offers an unlock; below that it
        // offers a purchase instead.
        Assert.Equal(enough, Open("MainGame", coins).Contains("shop notice"));
        Run("click Shop", "wait 0.1");
        Assert.Equal("Shop", Scene());
        UIShop shop = Object.FindObjectOfType<UIShop>();
        Assert.Equal(enough, shop._unlockBtn.gameObject.activeSelf);
        Assert.Equal(!enough, shop.purchaseBtn.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("Play")]
    [InlineData("Back")]
    public void ShopListsUnlockedFirstAndSelectsOnlyUnlocked(string exit)
    {
        Start();
        // Chef is selected before Open, so the shop opens showing Chef.
        SaveData.SaveSelectedCharacter("Chef");
        string shown = Open("Shop", 40, "Chef");
        // Unlocked characters are listed before the locked ones.
        Assert.Contains("Piggy, Chef, Farmer (locked), Sailor (locked), Ninja (locked), Knight (locked)", shown);
        Assert.Contains("CharName: Chef", shown);
        Assert.Contains("Coins: 40", shown);
        // Tapping unlocked Piggy selects it; tapping locked Farmer only shows ??? as the name and
        // keeps Piggy selected.
        Run("click Piggy");
        Assert.Equal("Piggy", SaveData.GetSelectedCharacter());
        Assert.Contains("CharName: ???", Run("click Farmer", "show"));
        Assert.Equal("Piggy", SaveData.GetSelectedCharacter());
        Run("click " + exit);
        Assert.Equal("MainGame", Scene());
    }

    [Fact]
    public void ShopShowsComingSoonWhenAllRegularCharactersAreUnlocked()
    {
        // With these four unlocked, no regular character is left to unlock.
        string shown = Open("Shop", 500, "Farmer", "Sailor", "Chef", "Ninja");
        Assert.Contains("ComingSoon: More characters coming soon!", shown);
        Assert.DoesNotContain("Unlock", shown);
        Assert.DoesNotContain("Buy", shown);
        // With nothing left, the unlock screens take no coins and let the player go on.
        Start("SceneUnlock");
        // The unlock tap with nothing left takes none of the 500 coins, and Play still leads to
        // the game.
        Run("wait 0.1", "click Unlock", "wait 2.5", "click Play");
        Assert.Equal(500, SaveData.GetCoin());
        Assert.Equal("MainGame", Scene());
        Start("TempUnlock");
        Run("wait 0.1", "click Play");
        Assert.Equal("MainGame", Scene());
    }

    [Fact]
    public void CoinUnlockTakesCostAndUnlocksARandomRegularCharacter()
    {
        Open("Shop", 150);
        Run("click Unlock", "wait 0.1");
        Assert.Equal("SceneUnlock", Scene());
        // 150 coins less a cost of 100 leave 50; the one new unlock is the selected character and
        // is not special.
        Run("click Unlock", "wait 2.5");
        string name = SaveData.GetSelectedCharacter();
        Assert.Equal("Piggy " + name, Unlocked());
        Assert.False(Chars().list.Single(c => c.name == name).isSpecial);
        Assert.Equal(50, SaveData.GetCoin());
        string shown = Run("show");
        Assert.Contains("CharName: " + name, shown);
        Run("click Play");
        Assert.Equal("MainGame", Scene());
    }

    [Fact]
    public void FreeUnlockGivesTheNamedCharacterWithoutCoins()
    {
        Start();
        // The free unlock reads the name of the character to unlock from UnlockCharacter.
        PlayerPrefs.SetString("UnlockCharacter", "Knight");
        Assert.Contains("CharName: Knight", Open("TempUnlock", 150));
        Assert.Equal("Piggy Knight", Unlocked());
        Assert.Equal("Knight", SaveData.GetSelectedCharacter());
        Assert.Equal(150, SaveData.GetCoin());
        Run("click Play");
        Assert.Equal("MainGame", Scene());
    }

    [Fact]
    public void UnlockAndSelectionSurviveANewStart()
    {
        // Unlocking with exactly 100 coins leaves 0; after new starts the new character is listed
        // second in the shop and used as the pig in the game.
        Open("SceneUnlock", 100);
        Run("click Unlock", "wait 0.1");
        string name = SaveData.GetSelectedCharacter();
        Start("Shop");
        Assert.Contains("Piggy, " + name + ", ", Run("wait 0.1", "show"));
        Start("MainGame");
        Assert.Contains("pig: " + name + " at", Run("wait 0.1", "show"));
        Assert.Equal(0, SaveData.GetCoin());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StoreRemovesAdsAndBuysACharacterOnlyWhenPaid(bool paid)
    {
        // Sets whether the store pays before the game starts.
        UnityEngine.Purchasing.Store.AnswerPaid(paid);
        Start("MainGame");
        string output = Run("wait 0.1", "click Pause", "click RemoveAds");
        Assert.Equal(!paid, SaveData.IsHasAdsFeature());
        Start("Shop");
        output += Run("wait 0.1", "click Buy", "wait 0.1");
        string bought = PlayerPrefs.GetString("UnlockCharacter");
        Assert.Equal(paid ? "TempUnlock" : "Shop", Scene());
        Assert.Equal(paid ? "Piggy " + bought : "Piggy", Unlocked());
        Assert.Equal(paid ? bought : "Piggy", SaveData.GetSelectedCharacter());
        // Each declined purchase prints its notice once, two in all when unpaid.
        Assert.Equal(paid ? 0 : 2, output.Split("payment declined").Length - 1);
        Start("MainGame");
        // After a paid remove-ads, its button shows greyed in the pause menu.
        Assert.Equal(paid, Run("wait 0.1", "click Pause", "show").Contains("RemoveAds (greyed)"));
    }

    [Fact]
    public void CharacterDataSavesToTheFileItLoadsFrom()
    {
        Start();
        Assert.Equal("Piggy", Unlocked());
        CharacterData data = Chars();
        // Index 2 is Sailor; saving writes CharData.xml into the test's data folder, and a new
        // start reads it back.
        data.list[2].isUnlock = true;
        data.SaveData(data);
        Assert.True(File.Exists(Path.Combine(this.data, "CharData.xml")));
        Start();
        Assert.Equal("Piggy Sailor", Unlocked());
    }
}
