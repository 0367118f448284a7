/*
 * Pages a tutorial panel. Next and Previous step a page index that is clamped to the gbPage range.
 * MovePage springs gbMove to that page's offset. UpdatePage then leaves only the current page
 * object active. SetPage works the other way and derives the index from where gbMove came to rest.
 * Close is passed on as a notification.
 */
using Assets.Scripts.LeagueBattle.Event;
using System;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
  public class TeachView : BaseComponet
  {
    public UIPanel panel;
    public UIButton buttonNext;
    public UIButton buttonPre;
    public UIButton buttonClose;
    public GameObject gbMove;
    public UIGrid gridStep;
    public GameObject[] gbPage;

    /// <summary>
    /// Zero-based index into gbPage; it starts at 0, so Start shows the first page.
    /// </summary>
    private int page;

    private void Start()
    {
      // The view's own notifications go to the control, and model notifications come back to this
      // view.
      addNotify(new EventHandler(BaseApp.GetControl().OnNotification));
      BaseApp.GetModel().addNotify(new EventHandler(this.OnNotification));
      this.buttonNext.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ButtonNext_OnClick)));
      this.buttonPre.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ButtonPre_OnClick)));
      this.buttonClose.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ButtonClose_OnClick)));
      this.UpdatePage();
    }
    public override void Show(bool show)
    {
      this.panel.gameObject.SetActive(show);
    }

    public void prePage()
    {
      page--;
      if (page < 0)
      {
        page = 0;
      }
      MovePage(page);
    }

    public void nextPage()
    {
      page++;
      if (page >= gbPage.Length)
      {
        page = gbPage.Length - 1;
      }
      MovePage(page);
    }

    public void MovePage(int page)
    {
      this.page = page;
      // The target x is minus page times cellWidth. For example, page 2 with a cellWidth of 400
      // springs gbMove to x = -800 at strength 10.
      SpringPanel.Begin(this.gbMove, Vector3.zero - this.page * Vector3.right * gridStep.cellWidth, 10f);
      this.UpdatePage();
    }

    public void UpdatePage()
    {
      for (int i = 0; i < this.gbPage.Length; i++)
      {
        this.gbPage[i].SetActive(i == this.page);
      }
    }

    public void SetPage()
    {
      // Inverse of MovePage's offset, rounded to the nearest page: x = -790 with cellWidth 400
      // gives -1.975, which rounds to -2, so page 2. No clamp is applied here.
      this.page = -((int)Math.Round(this.gbMove.transform.localPosition.x / this.gridStep.cellWidth));
      this.UpdatePage();
    }

    private void ButtonNext_OnClick()
    {
      nextPage();
    }

    private void ButtonPre_OnClick()
    {
      prePage();
    }

    private void ButtonClose_OnClick()
    {
      //關閉視窗
      notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Close));
    }
  }
}
