/*
 * Sells the gold packs through Unity IAP as a singleton that survives scene loads. Each pack is a
 * consumable product "gold" + its amount; a completed purchase adds that amount to the Gold
 * preference.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIAP : MonoBehaviour, IStoreListener {
    public static UnityIAP Instance { get; set; }
    IStoreController controller;

    void Start() {
        // A second copy returns here, leaving Instance and the store set up by the first.
        if (Instance != null)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Product ids are gold plus the amount, the same ids that the Buy methods pass and that
        // ProcessPurchase parses.
        foreach (string gold in new[] { "12", "39", "125", "250", "720" })
        {
            builder.AddProduct("gold" + gold, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy12Gold() { BuyProduct("gold12"); }
    public void Buy39Gold() { BuyProduct("gold39"); }
    public void Buy125Gold() { BuyProduct("gold125"); }
    public void Buy250Gold() { BuyProduct("gold250"); }
    public void Buy720Gold() { BuyProduct("gold720"); }

    void BuyProduct(string productId) {
        // Before OnInitialized has given a controller, a purchase request is dropped.
        if (controller != null)
        {
            controller.InitiatePurchase(productId);
        }
    }

    public string GetPrice(string productId) {
        if (controller == null)
        {
            // No price text until the store has initialised.
            return string.Empty;
        }
        return controller.products.WithID(productId).metadata.localizedPriceString;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Keeping the controller is what lets BuyProduct and GetPrice work.
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("IAP init failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        // Substring(4) strips "gold": gold125 gives 125 gold.
        int gold = int.Parse(e.purchasedProduct.definition.id.Substring(4));
        // Adds to the stored Gold, which counts from 0 when unset.
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + gold);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
        Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
    }
}
