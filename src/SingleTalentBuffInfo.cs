/*
 * Displays one talent buff's name and description, tinting the name with a fixed colour when the
 * talent is open and gray when it is not.
 */
using UnityEngine;

public class SingleTalentBuffInfo : MonoBehaviour 
{
    [SerializeField]
    private UILabel buffName = null;                               //---- buff名稱
    [SerializeField]
    private UILabel buffintro = null;                              //---- buff說明

    /// <summary>
    /// 設置顯示buff名稱與說明
    /// </summary>
    public void OpenTalentBuffInfo(string buffName_, string buffIntro_, bool isOpen_)
    {
        buffName.text = buffName_;
        buffintro.text = buffIntro_;
        // The cast to Color gives both branches of the conditional the same type.
        buffName.color = isOpen_ ? (Color)new Color32(128, 40, 0, 255) : Color.gray;
    }
}
