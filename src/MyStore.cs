/*
 * Sells crystal packs through Unity IAP. Start sets up purchasing once per process, because the
 * controller and extension references are static and outlive this component. OnInitialized stores
 * those references, and every buy or restore checks them first. A buy method looks up its product
 * and starts a purchase, whose receipt later reaches ProcessPurchase, where it is validated,
 * turned into a crystal amount, added to GameInfo and saved. Setup and purchase failures are only
 * logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class MyStore : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Stays null until OnInitialized runs; IsInitialized requires both references.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Set in Start and reassigned by every new instance, while the store references stay shared.
    /// </summary>
    public static MyStore Instance { get; private set; }

    /// <summary>
    /// ProcessPurchase matches each ID registered in InitializePurchasing by exact ordinal
    /// comparison, so the store's product ID and this string must be identical.
    /// </summary>
    public static string kProductIDConsumable = "consumable";
    public static string crystals100 = "bg_100_cr";
    public static string crystals250 = "bg_250_cr";
    public static string crystals750 = "bg_750_cr";
    public static string kProductIDSubscription = "subscription";

    private static string kProductNameAppleSubscription = "bg_100_cr";
    private static string kProductNameGooglePlaySubscription = "bg_100_cr";

    private void Start()
    {
        Instance = this;
        // A later instance, for example after a scene reload, reuses the existing store
        // connection.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(crystals100, ProductType.Consumable);
        // All three packs are consumables, so each can be bought again and again.
        builder.AddProduct(crystals250, ProductType.Consumable);
        builder.AddProduct(crystals750, ProductType.Consumable);
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// OnInitialized sets both together and nothing sets them on failure, so this stays false after
    /// OnInitializeFailed.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }
    /// <summary>
    /// Buy100, Buy250 and Buy750 lead to 100, 250 and 750 crystals once ProcessPurchase receives
    /// the receipt.
    /// </summary>
    public void Buy100()
    {
        BuyProductID(crystals100);
    }
    public void Buy250()
    {
        BuyProductID(crystals250);
    }
    public void Buy750()
    {
        BuyProductID(crystals750);
    }
    
    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }


    /// <summary>
    /// Only logs when setup has not finished or the product is unknown or unavailable; the player
    /// gets no feedback in that case.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);;
            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.LogError(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.LogError("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.LogError("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.LogError("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.LogError("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.LogError("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The references stay null, so purchases and restores keep failing their IsInitialized check;
    /// nothing in this class retries setup.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Unity IAP calls this for new and restored purchases; crystals are credited here, not in the
    /// Buy methods.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = true;
      
        Debug.LogError("ProcessPurchase continue, Prepare the validator...");
        // Validates receipts using the Google Play and Apple tangle data and the app's bundle
        // identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        try
        {
            // Validate throws IAPSecurityException for a receipt that fails the check; other
            // exception types are not caught here and leave the method.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.LogError("Contents of result:");
            // The product, date and transaction ID of each receipt are only logged and play no
            // part in choosing the reward.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.LogError("Invalid receipt, not unlocking content");
            validPurchase = false;
            // The player sees an error window and receives no crystals; the method still returns
            // Complete below.
            Lobby.Instance.ShowErrorWindow("Invalid verification! Contact US!",false);
        }
        if (validPurchase)
        {
            // Stays 0 for an unrecognized ID, which skips both the credit and the save.
            int giveCrystalsOnServer = 0;
            if (String.Equals(args.purchasedProduct.definition.id, crystals100, StringComparison.Ordinal))
            {
                Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                giveCrystalsOnServer = 100;
            }
            else if (String.Equals(args.purchasedProduct.definition.id, crystals250, StringComparison.Ordinal))
            {
                giveCrystalsOnServer = 250;
                Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, crystals750, StringComparison.Ordinal))
            {
                giveCrystalsOnServer = 750;
                Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else
            {
                Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
            if(giveCrystalsOnServer > 0)
            {
                // Example: a crystals250 receipt adds 250 to Currency[1], the crystal counter, and
                // saves at once.
                GameInfo.Instance.Currency[1] += giveCrystalsOnServer;
                LoadSave.Instance.SaveGame("BGG");
            }
            Debug.LogError("Item byed");
        }
        // Complete tells Unity IAP the transaction is finished so it is not delivered again; it is
        // returned for valid, invalid and unrecognized receipts alike.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific ID and the reason only; no crystals or UI change.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId, failureReason));
    }
}
