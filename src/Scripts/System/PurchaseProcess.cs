/*
 * Holds the product ids and both sides of each purchase. Buy methods start a store purchase
 * through PurchaseManager's controller. Purchase methods are called from
 * PurchaseManager.ProcessPurchase and grant the result. Every Buy method hides the DoRotate
 * indicator and stops if the store has not finished setup. Grants write 6 to a PlayerPrefs key and
 * record that key in SaveBuy, except gold, which adds to a counter instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 这是用来购买的过程
/// </summary>
public class PurchaseProcess : MonoBehaviour
{
    public const string AllTipsID1 = "guo_war_tips1";
    public const string AllTipsID2 = "guo_war_tips2";
    public const string AllTipsID3 = "guo_war_tips3";
    public const string AllTipsID4 = "guo_war_tips4";
    public const string AllTipsID5 = "guo_war_tips5";
    public const string AllTipsID6 = "guo_war_tips6";
    public const string AllTipsInGame = "dream_alltips";
    public const string Level2ID = "mishi18_guo_unlock";
    public const string Level3ID = "room_18_unlock3";
    public const string Level4ID = "room_18_unlock4";
    public const string ADID = "dream_ads";
    public const string Golds = "dream_coins20";
    public static void BuyAD()
    {
        if (PurchaseManager.initFinish == false)
        {
            DoRotate.HideRotate();
            return;
        }
        PurchaseManager.instance.controller.InitiatePurchase(ADID);
    }
    /// <summary>
    /// Levels 1 to 6 map to the six tip ids; any other value starts no purchase and leaves the
    /// indicator as it is.
    /// </summary>
    public static void BuyLevelTips(int level)
    {

        if (PurchaseManager.initFinish == false)
        {
            DoRotate.HideRotate();
            return;
        }

        switch (level)
        {
            case 1:
                PurchaseManager.instance.controller.InitiatePurchase(AllTipsID1);
                break;
            case 2:
                PurchaseManager.instance.controller.InitiatePurchase(AllTipsID2);
                break;
            case 3:
                PurchaseManager.instance.controller.InitiatePurchase(AllTipsID3);
                break;
            case 4:
                PurchaseManager.instance.controller.InitiatePurchase(AllTipsID4);
                break;
            case 5:
                PurchaseManager.instance.controller.InitiatePurchase(AllTipsID5);
                break;
            case 6:
                PurchaseManager.instance.controller.InitiatePurchase(AllTipsID6);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Only 2, 3 and 4 start a purchase; other values do nothing and leave the indicator as it is.
    /// </summary>
    public static void BuyLevels(int l)
    {
        if (PurchaseManager.initFinish == false)
        {
            DoRotate.HideRotate();
            return;
        }

        if (l == 2)
        {
            PurchaseManager.instance.controller.InitiatePurchase(Level2ID);
        }
        else if (l == 3)
        {
            PurchaseManager.instance.controller.InitiatePurchase(Level3ID);
        }
        else if (l == 4)
        {
            PurchaseManager.instance.controller.InitiatePurchase(Level4ID);
        }
    }
    public static void BuyAllTips()
    {
        if (PurchaseManager.initFinish == false)
        {
            DoRotate.HideRotate();
            return;
        }

        PurchaseManager.instance.controller.InitiatePurchase(AllTipsInGame);
    }
    public static void BuyGolds()
    {
        if (PurchaseManager.initFinish == false)
        {
            DoRotate.HideRotate();
            return;
        }
        PurchaseManager.instance.controller.InitiatePurchase(Golds);
    }
    public static void PurchaseTips(int level)
    {
        // Example: level 3 sets TipsG3 to 6 and appends "TipsG3" to the saved list.
        PlayerPrefs.SetInt("TipsG" + level, 6);
        SaveBuy.instance.Save("TipsG" + level);
    }
    public static void PurchaseAllTips()
    {
        // Writes the same keys as PurchaseTips for levels 1 through 6, so all six are set and
        // recorded.
        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.SetInt("TipsG" + i, 6);
            SaveBuy.instance.Save("TipsG" + i);
        }
    }
    public static void PurchaseAD()
    {
        PlayerPrefs.SetInt("ADS", 6); 
        SaveBuy.instance.Save("ADS");
    }
    public static void PurchaseGold()
    {
        // The gold is not recorded in SaveBuy. A missing Counts key reads as 0, so the first
        // purchase gives 20.
        PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 20);
        UIDO.UpdateGoldText();
    }
    public static void PurchaseLevel(int level)
    {
        PlayerPrefs.SetInt("LevelOpen" + level, 6);
        SaveBuy.instance.Save("LevelOpen" + level);
        // The menu is updated only when it exists and only for levels 2 and 3; level 4 only sets
        // its pref and saved key.
        if (Menu.instance != null)
        {
            if (level == 2)
                Menu.instance.UnlockLevel2();
            else if (level == 3)
                Menu.instance.UnlockLevel3();
        }
    }
    public static void RestoreProducts()
    {
        PurchaseManager.instance.Restore();
    }
}
