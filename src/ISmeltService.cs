using System.Collections.Generic;

/// <summary>
/// Contract for composite recipe lookups by product item or product type.
/// </summary>
public interface ISmeltService
{
    /// <summary>
    /// 依物品ID 輸出 所有的合成表資料
    /// </summary>
    /// <param name="itemId">要合成的物品 ID</param>
    List<CompositeData> GetCompositeDatasByItemId(long itemId);
    /// <summary>
    /// 依產品類型 輸出 所有的合成表資料
    /// </summary>
    /// <param name="productType">要合成的物品類型</param>
    List<CompositeData> GetCompositeDatasByProductType(int productType);
    /// <summary>
    /// 輸入要合成的物品 ID 判斷此物品是否有合成表
    /// </summary>
    /// <param name="itemId">要合成的物品 ID</param>
    /// <returns>
    /// true : 此物品有合成表 ; false : 此物品沒有合成表
    /// </returns>
    bool IsThisItemCanComposite(long itemId);
}
