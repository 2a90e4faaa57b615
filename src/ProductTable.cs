/*
 * Rebuilds the product table keyed by product id; when an id repeats, only the last row read is
 * kept.
 */
using System.Collections.Generic;

public static class ProductTable
{
	public static Dictionary<ProductData.ProductID, ProductData> productList = new Dictionary<ProductData.ProductID, ProductData>();

	public static void LoadTable()
	{
		productList.Clear();
		foreach (JSONObject row in JSONObject.LoadTable("Product")) {
			ProductData data = new ProductData(row);
			productList[data.productID] = data;
		}
	}
}
