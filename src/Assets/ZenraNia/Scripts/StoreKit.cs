/*
 * Connects Unity IAP to the app's full-version product. Awake restores the full-version flag from
 * PlayerPrefs and starts UnityPurchasing with this listener and inAppId. OnInitialized stores the
 * controller that price lookups, purchases and restores need. A successful purchase of that one
 * product sets and saves the flag, tells the scene's character selection dock, hides the buy panel
 * and posts the transaction to analytics. Until the controller arrives, or when initialization
 * fails, prices read "..." and buying or restoring only logs a warning.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace ZenraNia
{
    public class StoreKit : MonoBehaviour, IStoreListener
    {
        public bool debugStoreKit = false;

        /// <summary>
        /// Null until OnInitialized, and it stays null after OnInitializeFailed.
        /// </summary>
        IStoreController controller;

        public string GetProductPrice(string productId)
        {
            if (controller != null)
            {
                Product product = controller.GetProduct(productId);

                // A product that is missing or has an empty price string also gives "...".
                if (product != null && !string.IsNullOrEmpty(product.localizedPriceString))
                    return product.localizedPriceString;
            }

            return "...";
        }

        public void BuyProductID(string productId)
        {
            if (controller == null)
            {
                Debug.LogWarning("Store Kit: the store is not initialized, " + productId + " can't be bought now");
                return;
            }

            if (debugStoreKit)
                Debug.Log("<color=green>Store Kit Event: Buying " + productId + "</color>");

            controller.InitiatePurchase(productId);
        }

        public void RestorePurchases()
        {
            if (controller == null)
            {
                Debug.LogWarning("Store Kit: the store is not initialized, purchases can't be restored now");
                return;
            }

            if (debugStoreKit)
                Debug.Log("<color=green>Store Kit Event: Restoring Purchases</color>");

            controller.RestoreTransactions(OnTransactionsRestored);
        }

        public void OnInitialized(IStoreController controller)
        {
            this.controller = controller;

            if (debugStoreKit)
                Debug.Log("<color=green>Store Kit Event: Store Initialized</color>");
        }

        public void OnInitializeFailed(string error)
        {
            if (debugStoreKit)
                Debug.Log("<color=green>Store Kit Event: Store Initialization Failed - " + error + "</color>");
        }

        public void OnPurchaseSucceeded(Product product)
        {
            if (debugStoreKit)
                Debug.Log("<color=green>Store Kit Event: Purchase Succeeded - " + product.id + "</color>");

            // Other product ids are only logged.
            if (product.id != GameManager.instance.appDefinition.inAppId)
                return;

            GameManager.instance.appDefinition.isFullVersion = true;
            // Awake reads this value back, so the full version holds after a restart even before
            // the store initializes.
            PlayerPrefs.SetInt("StoreKitFullVersion", 1);

            // When no SceneLocationController is loaded, the dock is skipped but the buy panel is
            // still hidden.
            SceneLocationController sceneLocationController = (SceneLocationController)FindObjectOfType(typeof(SceneLocationController));
            if (sceneLocationController != null)
                sceneLocationController.characterSelectionDock.OnUserBoughtFullVersion();

            GameUIManager.instance.HideBuyFullVersion();
            GameManager.instance.analyticsKit.PostTransaction(product.id, product.localizedPrice);
        }

        public void OnPurchaseFailed(Product product, string reason)
        {
            if (debugStoreKit)
                Debug.Log("<color=green>Store Kit Event: Purchase Failed - " + (product != null ? product.id : "") + " " + reason + "</color>");
        }

        void OnTransactionsRestored(bool result)
        {
            if (debugStoreKit)
                Debug.Log("<color=green>Store Kit Event: Restore Finished - " + result.ToString() + "</color>");
        }

        void Awake()
        {
            // Reads GameManager.instance, so GameManager must exist before this Awake runs.
            GameManager.instance.appDefinition.isFullVersion = PlayerPrefs.GetInt("StoreKitFullVersion") == 1;
            UnityPurchasing.Initialize(this, GameManager.instance.appDefinition.inAppId);
        }
    }
}
