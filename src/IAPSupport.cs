using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// Purchases through the store: removing ads, and a random locked character that is then given on
/// the free unlock screen. A failed purchase changes nothing.
/// </summary>
public class IAPSupport : Singleton<IAPSupport>
{
    public const string removeAdsID = "remove_ads";

    public void RemoveAds()
    {
        Store.InitiatePurchase(removeAdsID, (string productId) =>
        {
            SaveData.RemoveAds();
        }, PurchaseFailed);
    }

    /// <summary>
    /// Picks among locked characters that are not milestone ones.
    /// </summary>
    public void BuyRandomProduct()
    {
        CharacterData data = Resources.Load<CharacterData>("Datas/DataChar");
        data.LoadData(data);
        List<Character> lockedCharacterList = new List<Character>();
        for (int i = 0; i < data.list.Count; i++)
        {
            if (!data.list[i].isUnlock && !data.list[i].isSpecial)
            {
                lockedCharacterList.Add(data.list[i]);
            }
        }

        Character character = lockedCharacterList[Random.Range(0, lockedCharacterList.Count)];
        Store.InitiatePurchase(character.IdPurchase, (string productId) =>
        {
            PlayerPrefs.SetString("UnlockCharacter", character.name);
            SceneController.Instance.GoToScene("TempUnlock");
        }, PurchaseFailed);
    }

    void PurchaseFailed(string productId, string reason)
    {
        Debug.Log("Purchase " + productId + " failed : " + reason);
    }
}
