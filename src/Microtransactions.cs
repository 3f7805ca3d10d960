/*
 * Base for in-app purchase backends. It keeps the table from the game's product names to the
 * store's product ids (filled by the plug-in setup through AddProduct); subclasses ask the store
 * for prices and run purchases, answering through callbacks.
 */
using System;
using System.Collections.Generic;

public abstract class Microtransactions
{
  public class ProductDataResult
  {
    public bool success;
    public IEnumerable<ProductData> result;

    public ProductDataResult(bool success, IEnumerable<ProductData> result = null)
    {
      this.success = success;
      this.result = result ?? new ProductData[0];
    }
  }

  public class BuyProductResult
  {
    public bool success;
    public string error;

    public BuyProductResult(bool success, string error = "")
    {
      this.success = success;
      this.error = error;
    }
  }

  private Dictionary<string, string> productNameToId = new Dictionary<string, string>();

  /// <summary>
  /// Only the first registration for a name is kept.
  /// </summary>
  public void AddProduct(string productName, string storeProductId)
  {
    if (!productNameToId.ContainsKey(productName))
    {
      productNameToId[productName] = storeProductId;
    }
  }

  /// <summary>
  /// The store id registered for the name; a name never registered is its own store id.
  /// </summary>
  protected string GetProductId(string productName)
  {
    string id;
    return productNameToId.TryGetValue(productName, out id) ? id : productName;
  }

  /// <summary>
  /// The game's name for a store id; an id never registered is its own name.
  /// </summary>
  public string GetProductName(string productId)
  {
    foreach (KeyValuePair<string, string> pair in productNameToId)
    {
      if (pair.Value == productId) return pair.Key;
    }
    return productId;
  }

  public abstract void RequestProductData(string[] productNames, Action<ProductDataResult> result);

  public void BuyProduct(string productName, Action<BuyProductResult> result)
  {
    BuyProduct(productName, false, result);
  }

  public abstract void BuyProduct(string productName, bool consume, Action<BuyProductResult> result);
}
