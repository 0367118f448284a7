using UnityEngine;

/// <summary>
/// 顯示玩家的上層UI，請勿移動到其他子節點內，TitleController屬性必須在Parent孤二子內請勿移動//
/// </summary>
public class TitleController : MonoBehaviour
{
    //金鑰
    public GameObject EcoinObject;
    //金錢
    public GameObject MoneyObject;
    //體力 
    public GameObject ApObject;

    public GameObject PlayerIcon;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 顯示Actionpoints, Coins, Money等
    /// </summary>
    public void Show() 
    {
        // 顯示
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隱藏Actionpoints, Coins, Money等
    /// </summary>
    public void Hide() 
    {
        // 隱藏
        this.gameObject.SetActive(false);
    }
}
