using UnityEngine;

public class MockProductData : ProductData {
  private string productId;

  public override string ProductId { get { return productId; } }

  public override string Title { get { return "Title"; } }
  public override string Description { get { return "Description"; } }
  public override string FormattedPrice { get { return "USD 0.99"; } }

  public MockProductData(string productId) {
    this.productId = productId;
  }
}
