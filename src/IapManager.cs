/*
 * Sells character unlocks and coin packs through Unity IAP, keeping one persistent instance whose
 * store handles are static. Start calls InitializePurchasing, which registers the Google Play
 * products and hands this object to UnityPurchasing; the store then calls back OnInitialized or
 * OnInitializeFailed. Buy requests go through BuyProductID, which raises loadingBlockOn and leaves
 * lowering it to whichever path ends the attempt: an immediate failure branch, ProcessPurchase, or
 * OnPurchaseFailed. Granted purchases go to CardCenterChecker for characters and to PlayerInfo for
 * coins. RestoreCheck replays character grants from stored receipts.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Purchasing;


/// <summary>
/// Implementing IStoreListener lets UnityPurchasing.Initialize take this object and deliver every
/// initialization, purchase and failure callback to it.
/// </summary>
public class IapManager : MonoBehaviour, IStoreListener
{
  
    /// <summary>
    /// Store product ids set in the Inspector, one android_ and one ios_ field per character. The
    /// android_ value is registered as both the general id and the Google Play id, and
    /// BuyCharacter, RestoreCheck and ProcessPurchase all key on these strings.
    /// </summary>
    public string android_char_barbar;
    public string ios_char_barbar;

    public string android_char_thief;
    public string ios_char_thief;

    public string android_char_fighter;
    public string ios_char_fighter;

    public string android_char_muse;
    public string ios_char_muse;

    public string android_char_priest;
    public string ios_char_priest;

    public string android_char_reaper;
    public string ios_char_reaper;

    public string android_char_berserker;
    public string ios_char_berserker;

    public string android_char_druid;
    public string ios_char_druid;

    public string android_char_arcmage;
    public string ios_char_arcmage;

    public string android_char_necro;
    public string ios_char_necro;

    public string android_char_magesword;
    public string ios_char_magesword;

    public string android_char_joker;
    public string ios_char_joker;


    /// <summary>
    /// Consumable coin pack ids. ProcessPurchase credits 1000, 2500 and 4000 coins for packs 1, 2
    /// and 3, with the same amounts for the ios_ ids.
    /// </summary>
    public string android_coin_1;
    public string android_coin_2;
    public string android_coin_3;

    public string ios_coin_1;
    public string ios_coin_2;
    public string ios_coin_3;




    /// <summary>
    /// Static, so the handles from OnInitialized outlive scene changes and are shared by every
    /// instance. IsInitialized treats the store as ready only while both are non-null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Backing field for Instance, assigned only in Awake by the first instance to wake.
    /// </summary>
    private static IapManager sInstance;
    /// <summary>
    /// Optional UI hooks, each null-checked before being invoked. loadingBlockOn fires when a
    /// purchase starts and loadingBlockOff when it ends in any way. buyCoinSuccess fires for coin
    /// packs only, before the coins are credited.
    /// </summary>
    public Action loadingBlockOn;
    public Action loadingBlockOff;
    public Action buyCoinSuccess;


    /// <summary>
    /// The setter has an empty body, so assigning Instance changes nothing, and the value comes
    /// only from Awake.
    /// </summary>
    public static IapManager Instance
    {
        get
        {
            return sInstance;
        }

        private set
        {
            
        }
    }


    private void Awake()
    {
        // The first instance keeps itself across scene loads. Any later copy destroys its whole
        // GameObject, including any other components on it, so only one listener ever talks to the
        // store.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

        // Checks the static controller, so a store already initialized by this process is not set
        // up a second time.
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }



    public void InitializePurchasing()
    {
        // Returning early keeps a repeated call from starting a second UnityPurchasing.Initialize
        // while both handles are already held. A call made before the first initialization has
        // finished is not stopped by this check.
        if (IsInitialized())
        {
            Debug.Log("init return");
            return;
        }
     

        // The builder collects every product definition. It must be complete before Initialize
        // below, because products are fixed at that point.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Characters are NonConsumable, so the store keeps their receipts, and RestoreCheck relies
        // on hasReceipt. Only the android_ fields are registered here; the ios_ fields appear only
        // in ProcessPurchase matching.
        builder.AddProduct(android_char_barbar, ProductType.NonConsumable, new IDs { { android_char_barbar, GooglePlay.Name } });
        builder.AddProduct(android_char_thief, ProductType.NonConsumable, new IDs { { android_char_thief, GooglePlay.Name } });
        builder.AddProduct(android_char_fighter, ProductType.NonConsumable, new IDs { { android_char_fighter, GooglePlay.Name } });
        builder.AddProduct(android_char_muse, ProductType.NonConsumable, new IDs { { android_char_muse, GooglePlay.Name } });
        builder.AddProduct(android_char_priest, ProductType.NonConsumable, new IDs { { android_char_priest, GooglePlay.Name } });
        builder.AddProduct(android_char_reaper, ProductType.NonConsumable, new IDs { { android_char_reaper, GooglePlay.Name } });
        builder.AddProduct(android_char_berserker, ProductType.NonConsumable, new IDs { { android_char_berserker, GooglePlay.Name } });
        builder.AddProduct(android_char_druid, ProductType.NonConsumable, new IDs { { android_char_druid, GooglePlay.Name } });
        builder.AddProduct(android_char_arcmage, ProductType.NonConsumable, new IDs { { android_char_arcmage, GooglePlay.Name } });
        builder.AddProduct(android_char_necro, ProductType.NonConsumable, new IDs { { android_char_necro, GooglePlay.Name } });
        builder.AddProduct(android_char_magesword, ProductType.NonConsumable, new IDs { { android_char_magesword, GooglePlay.Name } });
        builder.AddProduct(android_char_joker, ProductType.NonConsumable, new IDs { { android_char_joker, GooglePlay.Name } });


        // Coins are Consumable, so the same pack can be bought again after ProcessPurchase returns
        // Complete.
        builder.AddProduct(android_coin_1, ProductType.Consumable, new IDs { { android_coin_1, GooglePlay.Name } });
        builder.AddProduct(android_coin_2, ProductType.Consumable, new IDs { { android_coin_2, GooglePlay.Name } });
        builder.AddProduct(android_coin_3, ProductType.Consumable, new IDs { { android_coin_3, GooglePlay.Name } });


        // The Google Play extension is configured on the same builder, so its settings are carried
        // into Initialize with the products.
        var googlePlayConfiguration = builder.Configure<IGooglePlayConfiguration>();
        googlePlayConfiguration.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");


        // Asynchronous: the outcome arrives later in OnInitialized or OnInitializeFailed, and
        // until then IsInitialized stays false and every buy attempt fails at once.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Only OnInitialized sets both references and only OnApplicationQuit clears them. The two log
    /// lines run on every call, including each buy and restore check.
    /// </summary>
    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null) );
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Each coin button buys its android_ pack id on every platform.
    /// </summary>
    public void BuyCoin1()
    {
        BuyProductID(android_coin_1);
    }

    public void BuyCoin2()
    {
        BuyProductID(android_coin_2);
    }

    public void BuyCoin3()
    {
        BuyProductID(android_coin_3);
    }

    /// <summary>
    /// Maps a character type to its android_ product id. A type with no case falls through the
    /// switch, so BuyProductID is never called and no loading block is raised.
    /// </summary>
    public void BuyCharacter(CHARACTERTYPE charType)
    {
        switch (charType)
        {
            case CHARACTERTYPE.BABARIAN:
                BuyProductID(android_char_barbar);
                break;
            case CHARACTERTYPE.THIEF:
                BuyProductID(android_char_thief);
                break;

            case CHARACTERTYPE.FIGHTER:
                BuyProductID(android_char_fighter);
                break;
            case CHARACTERTYPE.MUSICIAN:
                BuyProductID(android_char_muse);
                break;

            case CHARACTERTYPE.HEALER:
                BuyProductID(android_char_priest);
                break;
            case CHARACTERTYPE.GRIMREAPER:
                BuyProductID(android_char_reaper);
                break;

            case CHARACTERTYPE.BERSERKER:
                BuyProductID(android_char_berserker);
                break;
            case CHARACTERTYPE.DRUID:
                BuyProductID(android_char_druid);
                break;

            case CHARACTERTYPE.ELEMENTALMASTER:
                BuyProductID(android_char_arcmage);
                break;
            case CHARACTERTYPE.NECRO:
                BuyProductID(android_char_necro);
                break;
            case CHARACTERTYPE.MAGEWARRIOR:
                BuyProductID(android_char_magesword);
                break;

            case CHARACTERTYPE.JOKER:
                BuyProductID(android_char_joker);
                break;






        }
    }




    /// <summary>
    /// Turns the overlay on before anything else. Every path that cannot reach the store turns it
    /// off again right away. A started purchase leaves it on until ProcessPurchase or
    /// OnPurchaseFailed calls loadingBlockOff.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }



        // An uninitialized store falls to the else branch, so a purchase is attempted only once
        // OnInitialized has stored both handles.
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // The product is found and sellable here. InitiatePurchase below returns
                // immediately, and the result comes back through a listener callback.
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // The id is not in the registered set or the store marks it unavailable, so the
                // overlay is lowered here because no callback will follow.
                if (loadingBlockOff != null)
                {
                    loadingBlockOff();
                }
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            // Pairs with loadingBlockOn at the top of this method, so the UI is not left blocked
            // when the store never initialized.
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }

        }
    }

    /// <summary>
    /// Asks the Apple store to replay past transactions. The overlay hooks are not used here.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Nothing can be restored without the extension provider that OnInitialized supplies.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // The callback result is only logged. Restored products reach the game through
                // ProcessPurchase, which is called once for each replayed transaction.
                if (result == true)
                {
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
                }
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Grants every character whose android_ product has a stored receipt. Returns true whenever
    /// the store is initialized, even if no receipt was found, and false only when it is not. Each
    /// call grants the characters again, and coin packs are never checked.
    /// </summary>
    public bool RestoreCheck()
    {

        bool ret = false;

        if (IsInitialized())
        {

            #region Android

            // A null product means the id was not registered with the store, and that character is
            // skipped.
            var product = m_StoreController.products.WithID(android_char_barbar);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.BABARIAN);
                }
            }

            product = m_StoreController.products.WithID(android_char_thief);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.THIEF);
                }
            }

            product = m_StoreController.products.WithID(android_char_fighter);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.FIGHTER);
                }
            }

            product = m_StoreController.products.WithID(android_char_priest);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.HEALER);
                }
            }

            product = m_StoreController.products.WithID(android_char_reaper);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.GRIMREAPER);
                }
            }

            product = m_StoreController.products.WithID(android_char_muse);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.MUSICIAN);
                }
            }

            product = m_StoreController.products.WithID(android_char_berserker);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.BERSERKER);
                }
            }

            product = m_StoreController.products.WithID(android_char_druid);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.DRUID);
                }
            }

            product = m_StoreController.products.WithID(android_char_arcmage);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.ELEMENTALMASTER);
                }
            }

            product = m_StoreController.products.WithID(android_char_necro);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.NECRO);
                }
            }

            product = m_StoreController.products.WithID(android_char_magesword);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.MAGEWARRIOR);
                }
            }

            product = m_StoreController.products.WithID(android_char_joker);
            if (product != null)
            {
                if (product.hasReceipt) //구매영수증이 있다. 과거에 산 적이 있다. (구매상태이다)
                {
                    CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.JOKER);
                }
            }
        
            #endregion


            // Set after all checks, so true reports that the receipt scan ran, not that anything
            // was granted.
            ret = true;
        }

        return ret;
    }


 

    /// <summary>
    /// Storing both handles is what makes IsInitialized true. The overlay is not touched, because
    /// no purchase is pending at this point.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The handles stay null, so buys and restores keep failing until InitializePurchasing is
    /// called again. The overlay is lowered in case a caller raised it while waiting.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Called for each new purchase and each restored transaction. The id is compared ordinally
    /// with each configured field in turn and the first match wins, so if an android_ and an ios_
    /// field hold the same string, the android_ branch handles it.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        #region Android
        // A character match unlocks it through CardCenterChecker.InAppSuccessCharacterBuy, the
        // same call RestoreCheck uses for receipts.
        if (String.Equals(args.purchasedProduct.definition.id, android_char_barbar, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.BABARIAN);

            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_thief, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.THIEF);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_fighter, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.FIGHTER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_muse, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.MUSICIAN);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_priest, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.HEALER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_reaper, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.GRIMREAPER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_berserker, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.BERSERKER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_druid, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.DRUID);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_arcmage, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.ELEMENTALMASTER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_necro, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.NECRO);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_magesword, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.MAGEWARRIOR);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_char_joker, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.JOKER);
            Debug.Log("Buy Success");
        }

        #endregion

        #region ios
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_barbar, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.BABARIAN);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_thief, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.THIEF);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_fighter, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.FIGHTER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_muse, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.MUSICIAN);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_priest, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.HEALER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_reaper, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.GRIMREAPER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_berserker, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.BERSERKER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_druid, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.DRUID);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_arcmage, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.ELEMENTALMASTER);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_necro, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.NECRO);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_magesword, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.MAGEWARRIOR);
            Debug.Log("Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_char_joker, StringComparison.Ordinal))
        {
            CardCenterChecker.Instance.InAppSuccessCharacterBuy(CHARACTERTYPE.JOKER);
            Debug.Log("Buy Success");
        }

        else if (String.Equals(args.purchasedProduct.definition.id, android_coin_1, StringComparison.Ordinal))
        {
            if (buyCoinSuccess != null)
            {
                buyCoinSuccess();
            }

            // Example: a pack 1 purchase goes through this branch and adds 1000 coins; packs 2 and
            // 3 below add 2500 and 4000.
            PlayerInfo.Instance.GetADCoin(1000);

            Debug.Log("Gold Buy_1");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_coin_2, StringComparison.Ordinal))
        {
            if (buyCoinSuccess != null)
            {
                buyCoinSuccess();
            }

            PlayerInfo.Instance.GetADCoin(2500);

            Debug.Log("Gold Buy_2");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, android_coin_3, StringComparison.Ordinal))
        {
            if (buyCoinSuccess != null)
            {
                buyCoinSuccess();
            }

            PlayerInfo.Instance.GetADCoin(4000);

            Debug.Log("Gold Buy_3");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_coin_1, StringComparison.Ordinal))
        {
            if (buyCoinSuccess != null)
            {
                buyCoinSuccess();
            }

            PlayerInfo.Instance.GetADCoin(1000);

            Debug.Log("Gold Buy_1");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_coin_2, StringComparison.Ordinal))
        {
            if (buyCoinSuccess != null)
            {
                buyCoinSuccess();
            }

            PlayerInfo.Instance.GetADCoin(2500);

            Debug.Log("Gold Buy_2");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ios_coin_3, StringComparison.Ordinal))
        {
            if (buyCoinSuccess != null)
            {
                buyCoinSuccess();
            }

            PlayerInfo.Instance.GetADCoin(4000);

            Debug.Log("Gold Buy_3");
        }

        #endregion

        else
        {
            //실패
            Debug.Log("PURCHASE FAILED");
        }

    

        // Runs for every id, matched or not, so the overlay from BuyProductID is always lowered.
        // For a restore-triggered call no overlay was raised, and the hook runs anyway.
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;



    }


    /// <summary>
    /// The failure reason is only logged, not acted on. Lowering the overlay here is the only
    /// cleanup a failed purchase gets.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log("OnPurchaseFailed");

        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
    }



    /// <summary>
    /// Clearing the static handles makes IsInitialized false again, so a later fresh instance in
    /// the same process reinitializes instead of reusing stale store objects.
    /// </summary>
    private void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }
}
