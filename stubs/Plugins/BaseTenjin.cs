// Stands in for the Tenjin attribution SDK's components (BaseTenjin, AndroidTenjin). Written from the game's calls in
// src/ (Tenjin.cs, TenjinSDKManager, AdsManager, PurchaseManager), not from the SDK. It sends nothing anywhere: it
// keeps the key and the opt-in it is told and logs every call.
using UnityEngine;

public abstract class BaseTenjin : MonoBehaviour
{
    public string ApiKey { get; private set; }
    public string SharedSecret { get; private set; }
    public bool OptedIn { get; private set; }

    public void Init(string apiKey) => Init(apiKey, null);

    public void Init(string apiKey, string sharedSecret)
    {
        ApiKey = apiKey;
        SharedSecret = sharedSecret;
        Debug.Log("Tenjin: init " + apiKey);
    }

    public void Connect() => Debug.Log("Tenjin: connect");

    public void OptIn()
    {
        OptedIn = true;
        Debug.Log("Tenjin: opt in");
    }

    public void OptOut()
    {
        OptedIn = false;
        Debug.Log("Tenjin: opt out");
    }

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice,
        string transactionId, string receipt, string signature)
    {
        Debug.Log("Tenjin: transaction " + productId + " " + quantity + " x " + unitPrice + " " + currencyCode);
    }
}

public class AndroidTenjin : BaseTenjin { }
