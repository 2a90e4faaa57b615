/*
 * Wraps the Ultimate Mobile in-app purchase client: init registers the products from ProductTable,
 * LoadStore connects the billing service, and BuyItem starts a purchase whose outcome comes back
 * through OnPurchaseFlowFinishedAction. Each asynchronous step keeps its pending callback in a
 * static field and removes its own event handler when the event fires, so each connect or purchase
 * handler runs once. LoadStore calls init when it has not run yet. A new purchase can't start
 * while buyComplete still holds a pending one.
 */
using UnityEngine;

public class BillingManager : SA.Common.Pattern.Singleton<BillingManager>  {
    /// <summary>
    /// Price and text data for one product; GetProductDetailInfo fills only priceCurrencyCode and
    /// leaves the other fields null.
    /// </summary>
    public struct ProductDetailInfo
    {
        public string SKU;
        public string price;
        public string title;
        public string description;

        public string priceAmountMicros;
        public string priceCurrencyCode;
        public string id;
        public string localizedPrice;

        public string currencySymbol;
    }

    /// <summary>
    /// Pending LoadStore callback in a single static slot, emptied once a connect result or timeOut
    /// delivers it.
    /// </summary>
    private static System.Action<bool> CallBack;

    //기본 초기화
    public static void init()
    {
        if (!IsInited)
        {
            // Clearing first means the loop below rebuilds the product list instead of adding to
            // entries the settings asset already holds.
            UltimateMobileSettings.Instance.InAppProducts.Clear();

            foreach (ProductData data in ProductTable.productList.Values)
            {
                // Only products whose enum value lies from 11 through 15 become store products;
                // all others are skipped.
                if ((int)data.productID >= 11 && (int)data.productID <= 15)
                {
                    //유니티 마켓플레이스 에셋 설정
                    UM_InAppProduct newData = new UM_InAppProduct();
                    newData.id = data.productID.ToString();

                    // inapp_buster alone has its own iOS ID and is registered as non-consumable;
                    // every other product uses "hunterage." plus its enum name on all three
                    // platforms and is consumable.
                    if (data.productID == ProductData.ProductID.inapp_buster)
                    {
                        newData.AndroidId = "hunterage.inapp_buster";
                        newData.IOSId = "hunterage.inapp_buster2";
                        newData.WP8Id = "hunterage.inapp_buster";
                    }
                    else
                    {
                        newData.AndroidId = string.Format("hunterage.{0}", data.productID.ToString());
                        newData.IOSId = newData.AndroidId;
                        newData.WP8Id = newData.AndroidId;
                    }

                    newData.Type = data.productID == ProductData.ProductID.inapp_buster ? UM_InAppType.NonConsumable : UM_InAppType.Consumable;

                    UltimateMobileSettings.Instance.InAppProducts.Add(newData);
                }
                else 
                {
                    continue;
                }
            }

            // Pushes the rebuilt list into the per-platform purchase settings, so it must come
            // after the loop.
            UM_InAppPurchaseManager.UpdatePlatfromsInAppSettings();

            IsInited = true;

            Debug.Log("UltimateMobileSettings.Instance.InAppProducts : " + UltimateMobileSettings.Instance.InAppProducts.Count);
        }
    }

    public static void LoadStore(System.Action<bool> callBack)
    {
        if (!IsInited)
        {
            init();
        }

        // When the client is already connected, the callback gets true at once and no connect is
        // started.
        if (UM_InAppPurchaseManager.Client.IsConnected == true)
        {
            if (callBack != null)
            {
                callBack(true);
            }
        }
        else
        {
            Debug.Log("LoadStore");

            CallBack = callBack;

            // The handler is subscribed before Connect so a result raised during Connect is not
            // missed.
            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    private void timeOut()
    {
        Debug.Log("LoadStore timeOut");

        if (CallBack != null)
        {
            // The slot is emptied before the call, so the callback runs once even if it calls
            // LoadStore and stores a new callback.
            System.Action<bool> callBack = CallBack;
            CallBack = null;

            callBack(false);
        }
    }

    private static void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // Removing the handler makes it run once; LoadStore adds it again for the next connect.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;

        Debug.Log("OnBillingConnectFinishedAction : " + result.message);

        if (CallBack != null)
        {
            CallBack(result.isSuccess);
            CallBack = null;
        }
    }

	private static bool IsInited = false;
	private static bool isStoreInited = false;

	private static System.Action<bool, string> buyComplete = null;

    private static SGuard.CSecureVar<int> se_payload = new SGuard.CSecureVar<int>();

    /// <summary>
    /// Returns without calling callBack while an earlier purchase has not finished.
    /// </summary>
    public static void BuyItem(string productId, System.Action<bool, string> callBack)
    {
        if (buyComplete != null)
        {
            return;
        }

        Debug.LogWarning("productId : " + productId);

        // Paired with Loading.Disable in OnPurchaseFlowFinishedAction, which runs for every
        // purchase result.
        Loading.Enable("BuyItem");

        buyComplete = callBack;

        // A fresh payload from Util.Rand(0, 200) is sent with each purchase; the Google branch of
        // the result handler compares it with DeveloperPayload.
        se_payload.Set(Util.Rand(0, 200));

        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        UM_InAppPurchaseManager.Client.Purchase(productId, se_payload.Get().ToString());
    }

	private static void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished-= OnPurchaseFlowFinishedAction;

        Debug.Log("OnPurchaseFlowFinishedAction");

        if (buyComplete != null)
        {
            if (result.Google_PurchaseInfo != null)
            {
                Debug.Log("result.Google_PurchaseInfo.orderId : " + result.Google_PurchaseInfo.OrderId);

                // A failed Google purchase is passed on with its order ID. A success is reported
                // only when the payload matches and the order ID contains either listed substring;
                // in any other case the caller gets false and "error".
                if (result.isSuccess == false
                    || (se_payload.Get().ToString() == result.Google_PurchaseInfo.DeveloperPayload
                    && (result.Google_PurchaseInfo.OrderId.Contains("YOUR_MERCHANT_ID") || result.Google_PurchaseInfo.OrderId.Contains("GPA"))))
                {
                    buyComplete(result.isSuccess, result.Google_PurchaseInfo.OrderId);
                }
                else 
                {
                    buyComplete(false, "error");
                }
            }
            else if (result.IOS_PurchaseInfo != null)
            {
                buyComplete(result.isSuccess, result.IOS_PurchaseInfo.Receipt);
            }
            else if (result.WP8_PurchaseInfo != null)
            {
                buyComplete(result.isSuccess, result.WP8_PurchaseInfo.TransactionId);
            }
            else 
            {
                buyComplete(result.isSuccess, "None PurchaseInfo");
            }

            // Emptying the slot lets the next BuyItem go ahead.
            buyComplete = null;
        }

        Loading.Disable("BuyItem");
    }

    public static ProductDetailInfo GetProductDetailInfo(string SKU)
    {
        ProductDetailInfo info = new ProductDetailInfo();

        // Only the Android template is read, so the currency code comes from Google product data.
        GoogleProductTemplate template = UM_InAppPurchaseManager.GetProductById(SKU).AndroidTemplate;

        if (template != null)
        {
            info.priceCurrencyCode = template.PriceCurrencyCode;
        }
        else
        {
            Debug.LogWarning("SKU : " + SKU + " NULL");
        }

        return info;
    }

    public static string GetPriceText(int tier, bool isKor = false)
    {
        float result;

        // Non-Korean prices are tier minus one plus 0.99, so tier 3 gives 2.99; Korean prices are
        // tier times 1100, so tier 3 gives 3300. float.ToString formats with the current culture.
        if (isKor == false)
        {
            result = ((float)(tier - 1)) + 0.99f;
        }
        else 
        {
            result = ((float)tier) * 1100;
        }

        return result.ToString();
    }
}
