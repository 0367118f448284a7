using System.Collections;

/// <summary>
/// Contract each platform's store SDK implements for IapSdkModule: product lookup, purchase and
/// price queries.
/// </summary>
public interface IIapSdkInterface {

  /// <summary>
  /// Both platform ids are plain ints; the interface gives no named values.
  /// </summary>
  int OsType { get; }

  /// <summary>
  /// Platform id used in game info, kept apart from OsType.
  /// </summary>
  int GameInfoPlatformType { get; }

  /// <summary>
  /// Coroutine that takes the owning module, so the SDK can report results back to it.
  /// </summary>
  IEnumerator Initialize(IapSdkModule module);

  /// <summary>
  /// Counterpart of Initialize.
  /// </summary>
  void Remove();

  /// <summary>
  /// Gets the whole product list.
  /// </summary>
  /// <param name="productIds">Product ids.</param>
  void GetAllProductList(string[] productIds);

  /// <summary>
  /// Gets the whole product list.
  /// </summary>
  /// <param name="productIds">Product ids.</param>
  void GetAllProductList(IapSdkModule.sellItemDetail[] productIds);

  /// <summary>
  /// Gets the one product.
  /// </summary>
  /// <param name="id">Identifier.</param>
  void GetOneProduct(string id);

  /// <summary>
  /// Buys the product.
  /// </summary>
  /// <param name="id">Identifier.</param>
  void BuyProduct(string id);

  /// <summary>
  /// Gets the product pay.
  /// </summary>
  /// <param name="productId">Product identifier.</param>
  double GetProductPay(string productId);

  /// <summary>
  /// Gets the product currency
  /// </summary>
  /// <returns>The product currency.</returns>
  /// <param name="productId">Product identifier.</param>
  string GetProductCurrency(string productId);
}
