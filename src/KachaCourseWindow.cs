/*
 * Shows the history of kacha draws. OpenByScene opens the window and requests the course list from
 * the server. On the response, it builds one SingleKachaCourseUI row per entry, newest first,
 * under the grid. OnClose destroys the built rows so the next open starts empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

public class KachaCourseWindow : FrontView {
    private List<SingleKachaCourseUI> kachaCourseUIs;

    [SerializeField]
    private GameObject tempKachaCourseObject;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private GameObject nothingOfCourseHint;


    private void Awake() {
        kachaCourseUIs = new List<SingleKachaCourseUI>();
    }


    #region 對外方法
    public void OpenByScene() {
        Open();
        // Keeps the scroll view's panel drawn just above the window's own panel.
        scrollView.panel.depth = panel.depth + 1;
        KachaGetCoursePacket packet = new KachaGetCoursePacket();
        View.SendPacketToServer<KachaGetCoursePacketRes>(packet, CreateKachaCourse);
    }
    #endregion

    private void CreateKachaCourse(KachaGetCoursePacketRes packetRes) {
        // Sorted by getTime descending, so the most recent entry becomes the first row.
        List<KachaCourse> kachaCourse = packetRes.kachaCourse.OrderByDescending(x => x.getTime).ToList();

        foreach (KachaCourse item in kachaCourse) {
            GameObject courseObject = Instantiate(tempKachaCourseObject);
            courseObject.transform.parent = grid.transform;
            courseObject.transform.localScale = Vector3.one;
            SingleKachaCourseUI ui = courseObject.GetComponent<SingleKachaCourseUI>();
            ui.SetKachaCourse(item);
            kachaCourseUIs.Add(ui);
        }
        grid.Reposition();
        scrollView.ResetPosition();

        // The hint shows only when the server returned no entries.
        nothingOfCourseHint.SetActive(kachaCourse.Count <= 0);
    }

    public override void OnClose() {
        foreach (var item in kachaCourseUIs) {
            // Rows are destroyed at once, before base.OnClose runs, and the list is cleared so no
            // destroyed row is touched again.
            DestroyImmediate(item.gameObject);
        }
        kachaCourseUIs.Clear();

        base.OnClose();
    }
}
