
/// <summary>
/// Confirmation window for finishing all finishable angel-eye grids at once. When opened, it reuses
/// the instance stored in Awake or loads one, and shows the number of grids. On confirm, it starts
/// the service's one-touch finish with a callback that closes the window.
/// </summary>
public class AngelEyeConfirmOneTouchReceiveWindow : FrontView {
    [UnityEngine.SerializeField]
    private UILabel finishCount;
    private static AngelEyeConfirmOneTouchReceiveWindow inst;
    private static System.Action<AngelEyeConfirmOneTouchReceiveWindow> csy;

    private void Awake() {
        inst = this;
    }

    public static void OpenByResources() {
        if (inst == null) {
            GetFrontView<AngelEyeConfirmOneTouchReceiveWindow>(delegate (AngelEyeConfirmOneTouchReceiveWindow win) {
                win.OpenByScene();
            });
        } else {
            inst.OpenByScene();
        }
    }

    private void OpenByScene() {
        base.Open();
        this.finishCount.text = TeldatiaModuleManager.dataModule.angelEyeService.GetCanFinishAngelEyeGrids().Count.ToString();
    }

    public void OnClick_ConfirmButton() {
        System.Action cb = () => {
            base.OnClose();
        };
        this.StartCoroutine(TeldatiaModuleManager.dataModule.angelEyeService.OneTouchCleansingFinish(cb));
    }
}
