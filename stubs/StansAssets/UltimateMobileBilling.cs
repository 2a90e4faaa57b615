// Stand-in for Stan's Assets' Ultimate Mobile in-app billing (UM_InAppPurchaseManager and its client):
// the store connects, but every purchase answers unpaid, no product is owned and a restore gives nothing
// back. Only a test's own call (SucceedNextPurchase) may let a purchase succeed.
using System;
using System.Collections.Generic;

public enum UM_InAppType { Consumable, NonConsumable }

public class GoogleProductTemplate
{
	public string SKU;
	public string PriceCurrencyCode;
}

public class UM_InAppProduct
{
	public string id { get; set; }
	public string AndroidId { get; set; }
	public string IOSId { get; set; }
	public string WP8Id { get; set; }
	public UM_InAppType Type { get; set; }
	public GoogleProductTemplate AndroidTemplate { get; internal set; }
}

public class UltimateMobileSettings
{
	public static readonly UltimateMobileSettings Instance = new UltimateMobileSettings();

	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();
}

public class UM_BaseResult
{
	public bool isSuccess;
}

public class UM_BillingConnectionResult : UM_BaseResult
{
	public string message;
}

public class GooglePurchaseTemplate
{
	public string OrderId;
	public string DeveloperPayload;
}

public class IOSStoreKitResult
{
	public string Receipt;
}

public class WP8PurchseResponce
{
	public string TransactionId;
}

public class UM_PurchaseResult : UM_BaseResult
{
	public GooglePurchaseTemplate Google_PurchaseInfo;
	public IOSStoreKitResult IOS_PurchaseInfo;
	public WP8PurchseResponce WP8_PurchaseInfo;
}

public interface UM_InAppClient
{
	event Action<UM_BillingConnectionResult> OnServiceConnected;
	event Action<UM_PurchaseResult> OnPurchaseFinished;
	event Action<UM_BaseResult> OnRestoreFinished;
	bool IsConnected { get; }
	void Connect();
	void Purchase(string productId, string developerPayload);
	bool IsProductPurchased(string productId);
	void RestorePurchases();
}

/// <summary>The Google Play client as the stand-in keeps it.</summary>
public class UM_StandInBillingClient : UM_InAppClient
{
	readonly HashSet<string> m_purchased = new HashSet<string>();
	string m_nextOrderId;
	string m_nextPayload;

	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public event Action<UM_PurchaseResult> OnPurchaseFinished;
	public event Action<UM_BaseResult> OnRestoreFinished;

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		IsConnected = true;
		if (OnServiceConnected != null) OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true, message = "Billing service connected" });
	}

	/// <summary>Answers unpaid, unless a test asked the next purchase to succeed.</summary>
	public void Purchase(string productId, string developerPayload)
	{
		bool success = m_nextOrderId != null;
		UM_PurchaseResult result = new UM_PurchaseResult
		{
			isSuccess = success,
			Google_PurchaseInfo = new GooglePurchaseTemplate
			{
				OrderId = success ? m_nextOrderId : string.Empty,
				DeveloperPayload = m_nextPayload ?? developerPayload,
			},
		};
		Console.WriteLine("[Billing] purchase of " + productId + (success ? " paid" : " not paid"));
		if (success)
		{
			UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById(productId);
			if (product != null && product.Type == UM_InAppType.NonConsumable) m_purchased.Add(productId);
		}
		m_nextOrderId = null;
		m_nextPayload = null;
		if (OnPurchaseFinished != null) OnPurchaseFinished(result);
	}

	public bool IsProductPurchased(string productId) { return m_purchased.Contains(productId); }

	public void RestorePurchases()
	{
		if (OnRestoreFinished != null) OnRestoreFinished(new UM_BaseResult { isSuccess = true });
	}

	/// <summary>For tests only: the next purchase is paid with this order id (and this payload, if given).</summary>
	public void SucceedNextPurchase(string orderId, string payload = null)
	{
		m_nextOrderId = orderId;
		m_nextPayload = payload;
	}

	/// <summary>For tests only: forget purchases and the connection.</summary>
	public void Reset()
	{
		m_purchased.Clear();
		m_nextOrderId = null;
		m_nextPayload = null;
		IsConnected = false;
	}
}

public class UM_InAppPurchaseManager : SA.Common.Pattern.Singleton<UM_InAppPurchaseManager>
{
	static readonly UM_StandInBillingClient s_client = new UM_StandInBillingClient();
	static readonly Dictionary<string, UM_InAppProduct> s_products = new Dictionary<string, UM_InAppProduct>();

	public static UM_InAppClient Client { get { return s_client; } }

	public static UM_StandInBillingClient StandIn { get { return s_client; } }

	/// <summary>Takes the products of the settings into the store.</summary>
	public static void UpdatePlatfromsInAppSettings()
	{
		s_products.Clear();
		foreach (UM_InAppProduct product in UltimateMobileSettings.Instance.InAppProducts)
		{
			if (product.AndroidTemplate == null) product.AndroidTemplate = new GoogleProductTemplate { SKU = product.AndroidId };
			s_products[product.id] = product;
		}
	}

	public static UM_InAppProduct GetProductById(string id)
	{
		UM_InAppProduct product;
		return s_products.TryGetValue(id, out product) ? product : null;
	}

	public bool IsProductPurchased(string productId) { return s_client.IsProductPurchased(productId); }
}
