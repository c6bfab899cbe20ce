/*
 * Keeps one purchase handler alive across scene loads and stores, for each buy or restore request,
 * the event to raise on success and the product id. IsInitialized returns false in every case, so
 * InitializePurchasing returns at once, BuyProductID only logs a failure, and RestorePurchases
 * logs and returns before its platform check.
 */
using UnityEngine;
using UnityEngine.Events;

public class PurchaseInappHandler : MonoBehaviour
{
    /// <summary>
    /// Static, so every buy call overwrites the one shared product id.
    /// </summary>
    public static string kProductID = "consumable";
  
    public static PurchaseInappHandler mInstance;
  
    UnityEvent onSuccessEvent;

    /// <summary>
    /// Any later instance destroys its own GameObject here, which leaves the first one as
    /// mInstance.
    /// </summary>
    void Start () {
      if(mInstance) {
        Destroy (this.gameObject);
          return;
      }
      mInstance = this;
      DontDestroyOnLoad (this.gameObject);
    }
  
    public void InitializePurchasing() 
    {
        if (IsInitialized())
        {
            return;
        }
    }
  
  
    private bool IsInitialized()
    {
      return false;
    }
  
    /// <summary>
    /// Raises whichever event the latest Buy or Restore call stored, and does nothing when none is
    /// stored.
    /// </summary>
    void successpurchase() {
      if(onSuccessEvent != null) {
        onSuccessEvent.Invoke ();
      }
    }

    static void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature)
    {
    }

    static void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt)
    {
    }

    public void BuyConsumable(UnityEvent e, string namesku)
    {
      onSuccessEvent = e;
      kProductID = namesku;
      BuyProductID(namesku);
    }

    public void BuyNonConsumable(UnityEvent e, string namesku)
    {
      onSuccessEvent = e;
      kProductID = namesku;
      BuyProductID(namesku);
    }

    public void BuySubscription()
    {
    }

    void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
          // Report the failure.
          Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases(UnityEvent e)
    {
        onSuccessEvent = e;
      // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
          // ... report the situation and stop restoring.
          Debug.Log("RestorePurchases FAIL. Not initialized.");
          return;
        }
      if (Application.platform != RuntimePlatform.IPhonePlayer &&
          Application.platform != RuntimePlatform.OSXPlayer)
        {
          Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

}
