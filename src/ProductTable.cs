using System.Collections.Generic;

public static class ProductTable
{
	public static Dictionary<ProductData.ProductID, ProductData> productList = new Dictionary<ProductData.ProductID, ProductData>();
	public static void LoadTable() { }
}
