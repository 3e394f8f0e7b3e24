/*
 * Registers the remove-ads product as non-consumable with Unity IAP, and sets
 * GameManager.m_RemoveAd from whether that product has a receipt once the store answers. A failed
 * start is only logged.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    public static IAPManager Instance { get; } = new IAPManager();

    public void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(AppConst.RemoveAdID, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        GameManager.m_RemoveAd = controller.products.WithID(AppConst.RemoveAdID).hasReceipt;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("IAP init failed: " + error);
    }
}
