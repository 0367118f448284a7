/*
 * Implements the purchase SDK interface with empty methods: Initialize finishes at once, product
 * and purchase calls do nothing, and price lookups return -1 and an empty currency.
 */
using System.Collections;

public class LinkPurchaseManager : IIapSdkInterface {

	#region IIapSdkInterface implementation
	public int OsType {
		get {
			return 0;
		}
	}

	public int GameInfoPlatformType {
		get {
			return 1;
		}
	}

	public IEnumerator Initialize (IapSdkModule module){
		
		yield break;
	}
	
	public void Remove (){

	}

	public void GetAllProductList (string[] productIds)
	{

	}
	public void GetAllProductList (IapSdkModule.sellItemDetail[] productIds){

	}
	public void GetOneProduct (string id)
	{
	
	}
	
	public void BuyProduct (string id)
	{
		
	}
	public double GetProductPay (string productId)
	{
		return -1;
	}
	
	public string GetProductCurrency (string productId)
	{
		return string.Empty;
	}
	#endregion

}
