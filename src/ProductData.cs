/// <summary>
/// Abstract store product exposing an id, title, description and a preformatted price string.
/// </summary>
public abstract class ProductData {
  public abstract string ProductId { get; }

  public abstract string Title { get; }
  public abstract string Description { get; }
  public abstract string FormattedPrice { get; }
}
