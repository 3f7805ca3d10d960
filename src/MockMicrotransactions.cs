/*
 * The editor build's store, which PluginSetupEditor sets: product data for every asked-for product comes
 * from MockProductData; there is no payment on this build, so every purchase answers unpaid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MockMicrotransactions : Microtransactions
{
    public override void RequestProductData(string[] productNames, Action<ProductDataResult> result)
    {
        List<ProductData> products = new List<ProductData>();
        foreach (string name in productNames)
        {
            products.Add(new MockProductData(GetProductId(name)));
        }
        if (result != null)
        {
            result(new ProductDataResult(true, products));
        }
    }

    public override void BuyProduct(string productName, bool consume, Action<BuyProductResult> result)
    {
        Debug.Log("MockMicrotransactions: " + productName + " not bought: no payment on this build");
        if (result != null)
        {
            result(new BuyProductResult(false, "Purchase of " + GetProductId(productName) + " failed: no payment on this build"));
        }
    }
}
