/*
 * Popup that shows a title, an icon texture, a message, a consumable sprite and an amount.
 * OpenByResources reuses Inst or loads the window, and OpenByScene fills the fields and opens it.
 * OnClick closes it through OnConfirm and then runs the stored action. SetAmount updates the
 * amount while the popup is open.
 */
using UnityEngine;

public class AngelEyeTreasureUnlockWindow : FrontView {
    /// <summary>
    /// Set in Awake and not cleared in this class.
    /// </summary>
    public static AngelEyeTreasureUnlockWindow Inst { get; private set; }

    [SerializeField]
    private UILabel title;

    [SerializeField]
    private UITexture icon;

    [SerializeField]
    private UILabel message;

    [SerializeField]
    private UISprite consumableIcon;

    [SerializeField]
    private UILabel amountText;

    private System.Action onClickResFunc;

    void Awake() {
        Inst = this;
    }

    public static void OpenByResources(string title, string iconName, string message, string consumableIconName, int consumableAmount, System.Action onClick) {
        if (Inst == null) {
            GetFrontView<AngelEyeTreasureUnlockWindow>(
                (AngelEyeTreasureUnlockWindow treasureUnlockWin) => {
                    treasureUnlockWin.OpenByScene(title, iconName, message, consumableIconName, consumableAmount, onClick);
                }
            );
        } else {
            Inst.OpenByScene(title, iconName, message, consumableIconName, consumableAmount, onClick);
        }
    }

    private void OpenByScene(string title, string iconName, string message, string consumableIconName, int consumableAmount, System.Action onClick) {
        this.title.text = title;
        GUIModule.SetTexture(this.icon, iconName);

        this.message.text = message;

        consumableIcon.spriteName = consumableIconName;
        amountText.text = consumableAmount.ToString();

        onClickResFunc = onClick;

        this.Open();
    }

    public void OnClick() {
        this.OnConfirm();
        // Runs after OnConfirm; the onClick passed at open must not be null.
        onClickResFunc();
    }

    public void SetAmount(int amount) {
        amountText.text = amount.ToString();
    }
}
