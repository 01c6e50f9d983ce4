/*
 * Sets up Unity IAP with a fixed product list, keeps the store controller once setup succeeds, and
 * handles completed purchases. PurchaseProcess starts purchases through controller after checking
 * the static initFinish flag. ProcessPurchase maps the product id to a PurchaseProcess grant
 * method, refreshes the ad-related buttons of the active scene and hides the DoRotate indicator.
 * The first instance survives scene loads; any later instance that wakes only asks the first one
 * to refresh the buttons.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set only in OnInitialized, so it stays false if setup fails and every Buy method in
    /// PurchaseProcess returns early.
    /// </summary>
    public static bool initFinish = false;
    static PurchaseManager _instance;

    public static PurchaseManager instance
    {
        get
        {
            // AddComponent runs Awake at once, and since _instance is still null there, the new
            // component registers itself and starts store setup.
            if (_instance == null)
            {
                _instance = new GameObject().AddComponent<PurchaseManager>();
            }
            return _instance;
        }
    }


    public IStoreController controller;
    public IExtensionProvider extensions;

    void Awake()
    {
        // Another PurchaseManager, such as one placed in a reloaded scene, does not set up the
        // store again; it only updates the buttons of the newly loaded scene through the kept
        // instance.
        if (_instance != null)
        {
            _instance.ShowHideADButton();
            return;
        }
        //在instance  中记录过一次，就不用再记录了。
        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        // The store is set up with the products added here; dream_coins20 is consumable and can be
        // bought again, while the other four are non-consumable.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        //    配置builder  加入商品的ID（编号）与消耗方式
        builder.AddProduct("dream_ads", ProductType.NonConsumable);
        builder.AddProduct("dream_alltips", ProductType.NonConsumable);
        builder.AddProduct("dream_coins20", ProductType.Consumable);
        builder.AddProduct("mishi18_guo_unlock", ProductType.NonConsumable);
        builder.AddProduct("room_18_unlock3", ProductType.NonConsumable);
        //  初始化我们的内购
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        initFinish = true;
        this.controller = controller;
        this.extensions = extensions;
        ShowHideADButton();
    }
  
    /// <summary>
    /// In build index 0, ReBuy is shown once setup is done, and ADS is shown only if setup is done
    /// and the "ADS" pref is not 6, the value PurchaseAD writes. Build index 1 applies the same ADS
    /// rule to the options panel path. Other scenes are left unchanged, and objects that Find
    /// cannot locate are skipped.
    /// </summary>
    private void ShowHideADButton()
    {
        int level = SceneManager.GetActiveScene().buildIndex;
        if (level == 0)
        {
            GameObject ADButton = GameObject.Find("/Canvas/Panel/SomeThings/ADS");

            GameObject r = GameObject.Find("/Canvas/Panel/SomeThings/ReBuy");

            if (r != null)
            {
                if (initFinish)
                {
                    r.SetActive(true);
                }
                else
                {
                    r.SetActive(false);
                }
            }
            if (ADButton != null)
            {
                if (initFinish && PlayerPrefs.GetInt("ADS") != 6)
                {
                    if (ADButton != null)
                    {
                        ADButton.SetActive(true);
                    }
                    else
                    {
                        Debug.Log("Not found");
                    }

                }
                else
                {
                    if (ADButton != null)
                    {
                        ADButton.SetActive(false);
                    }
                }
            }
        }
        else if(level == 1)
        {
            GameObject MM = GameObject.Find("/Canvas/Panel/Options/Mask/Things/ADS");

            if (initFinish && PlayerPrefs.GetInt("ADS") != 6)
            {
                if (MM != null)
                {
                    MM.SetActive(true);
                }
                else
                {
                    Debug.Log("Not found");
                }
            }
            else
            {
                if (MM != null)
                {
                    MM.SetActive(false);
                }
            }
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Example: dream_coins20 calls PurchaseGold, which adds 20 to Counts. An id with no case
        // grants nothing, but the purchase is still completed.
        switch (e.purchasedProduct.definition.id)
        {
            case "guo_war_tips1":
                {
                    PurchaseProcess.PurchaseTips(1);
                }
                break;
            case "guo_war_tips2":
                {
                    PurchaseProcess.PurchaseTips(2);
                }
                break;
            case "guo_war_tips3":
                {
                    PurchaseProcess.PurchaseTips(3);
                }
                break;
            case "guo_war_tips4":
                {
                    PurchaseProcess.PurchaseTips(4);
                }
                break;
            case "guo_war_tips5":
                {
                    PurchaseProcess.PurchaseTips(5);
                }
                break;
            case "guo_war_tips6":
                {
                    PurchaseProcess.PurchaseTips(6);
                }
                break;
            case "dream_alltips":
                {
                    PurchaseProcess.PurchaseAllTips();
                }
                break;
            case "mishi18_guo_unlock":
                {
                    PurchaseProcess.PurchaseLevel(2);
                }
                break;
            case "room_18_unlock3":
                {
                    PurchaseProcess.PurchaseLevel(3);
                }
                break;
            case "room_18_unlock4":
                {
                    PurchaseProcess.PurchaseLevel(4);
                }
                break;
            case "dream_ads":
                {
                    PurchaseProcess.PurchaseAD();
                }
                break;
            case "dream_coins20":
                {
                    PurchaseProcess.PurchaseGold();
                }
                break;
            default:
                break;
        }
        // Runs after the grant, so the ADS check sees the pref that PurchaseAD has just written.
        ShowHideADButton();
        DoRotate.HideRotate();
        // Complete tells Unity IAP the purchase is finished, so it is not left pending with the
        // store.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only the indicator is hidden; nothing is granted or recorded.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        DoRotate.HideRotate();
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Initialize Faild");
    }

   

    /// <summary>
    /// Before setup it only hides the indicator; after setup the method returns without further
    /// action.
    /// </summary>
    public void Restore()
    {
        if (initFinish == false)
        {
            DoRotate.HideRotate();
            return;
        }
    }
}
