using System;
using System.Collections.Generic;
using Packet;

/// <summary>
/// Game-side purchase contract: buying products, the sale list, top-up and event state, and
/// handling cash broadcasts from the server.
/// </summary>
public interface IIapSdkModule {

  /// <summary>
  /// Buys the product for package system.
  /// </summary>
  /// <param name="productId">Product identifier.</param>
  /// <param name="callback">Callback.</param>
  void BuyOneProductForPackageSystem(int productId, Action<int, Acquisition, int, int> callback);
  
  /// <summary>
  /// Buys the product.
  /// </summary>
  /// <param name="productId">Product identifier.</param>
  /// <param name="callback">Callback.</param>
  void BuyOneProduct(int productId, Action<long> callback);

  /// <summary>
  /// Gets the sell item list.
  /// </summary>
  /// <value>The sell item list.</value>
  List<IapSdkModule.sellItemDetail> SellItemList { get; }

  /// <summary>
  /// Goods the e coin list.
  /// </summary>
  /// <returns>The e coin list.</returns>
  /// <param name="needECoin">Need E coin.</param>
  List<IapSdkModule.sellItemDetail> GoodECoinList(int needECoin);

  /// <summary>
  /// When vip info broadcast refresh data.
  /// </summary>
  void CashInfoBcRefreshData(Action<int> callback = null);

  /// <summary>
  /// Dels the do func.
  /// </summary>
  void DelDoFunc(Action<int> callback = null);

  /// <summary>
  /// Gets the version.
  /// </summary>
  /// <param name="callback">Callback.</param>
  void GetVersion(Action<int> callback);

  /// <summary>
  /// Ons the buy one product success.
  /// </summary>
  /// <param name="base64Code">Base64 code.</param>
  /// <param name="billionJson">Billion json.</param>
  void OnBuyOneProductSuccess(string base64Code, string billionJson);

  /// <summary>
  /// Ons the buy one product fail.
  /// </summary>
  /// <param name="error">Error.</param>
  /// <param name="billionJson">Billion json.</param>
  void OnBuyOneProductFail(string error, string billionJson);

  /// <summary>
  /// Gets the cat talk list.
  /// </summary>
  /// <value>The cat talk list.</value>
  List<string> catTalkList { get; }

  /// <summary>
  /// Gets the product for package identifier.
  /// </summary>
  /// <value>The product for package identifier.</value>
  int productForPackageID { get; }

  /// <summary>
  /// Gets the game pay info.
  /// </summary>
  /// <value>The game pay info.</value>
  string GamePayInfo { get; } 

  /// <summary>
  /// Gets or sets a value indicating whether this instance is first time top up state.
  /// </summary>
  /// <value><c>true</c> if this instance is first time top up state; otherwise, <c>false</c>.</value>
  bool IsFirstTimeTopUpState { get; set; }
  
  /// <summary>
  /// Gets or sets a value indicating whether this instance is first action time.
  /// </summary>
  /// <value><c>true</c> if this instance is first action time; otherwise, <c>false</c>.</value>
  bool IsFirstActionTime{ get; set; }
  
  /// <summary>
  /// Gets or sets a value indicating whether this instance is check first action time.
  /// </summary>
  /// <value><c>true</c> if this instance is check first action time; otherwise, <c>false</c>.</value>
  bool IsCheckFirstActionTime { get; set; }
  
  /// <summary>
  /// Gets or sets a value indicating whether this instance is action state.
  /// </summary>
  /// <value><c>true</c> if this instance is action state; otherwise, <c>false</c>.</value>
  bool IsActionState { get; set; }

  /// <summary>
  /// Gets or sets a value indicating whether this instance is open big banner.
  /// </summary>
  /// <value><c>true</c> if this instance is open big banner; otherwise, <c>false</c>.</value>
  bool IsOpenBigBanner { get; set; }

  /// <summary>
  /// Gets the big banner.
  /// </summary>
  /// <value>The big banner.</value>
  string bigBanner { get; }

  /// <summary>
  /// Gets the small banner.
  /// </summary>
  /// <value>The small banner.</value>
  string smallBanner { get; }

  /// <summary>
  /// Gets or sets a value indicating whether this instance is random page.
  /// </summary>
  /// <value><c>true</c> if this instance is random page; otherwise, <c>false</c>.</value>
  bool IsRandomPage { get; set; }

  /// <summary>
  /// Gets or sets the get random amount.
  /// </summary>
  /// <value>The get random amount.</value>
  int getRandomAmount { get; set; }

  /// <summary>
  /// Gets or sets the get random percent.
  /// </summary>
  /// <value>The get random percent.</value>
  int getRandomPercent { get; set; }

  /// <summary>
  /// Ons the cash info fromBackend to client packet.
  /// </summary>
  /// <param name="vipBc">Vip bc.</param>
  void OnCashInfoFromBackendToClientPacket(CashInfoFromBackendToClientPacket vipBc);

  /// <summary>
  /// Ons the cash refresh version packet.
  /// </summary>
  /// <param name="verBc">Ver bc.</param>
  void OnCashRefreshVerPacket(CashRefreshVerPacket verBc);

  /// <summary>
  /// Gets the left time.
  /// </summary>
  /// <returns>The left time.</returns>
  System.DateTime GetLeftTime(int goodType);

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
