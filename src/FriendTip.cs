/*
 * Pages through a tip one page at a time. It hides itself and invokes action after the last page.
 */
using UnityEngine;

public class FriendTip : MonoBehaviour
{
    public GameObject[] tipPage;

    public System.Action action;

    private int _pageInt;

    private int PageInt
    {
        get { return _pageInt; }
        // Setting the page activates only the page at that index and hides the others.
        set
        {
            _pageInt = value;
            for (int i = 0; i < tipPage.Length; i++)
            {
                tipPage[i].SetActive(_pageInt == i);
            }
        }
    }


    private void Start()
    {
        PageInt = 0;
    }

    public void NextPage()
    {
        // On the last page, the tip closes and the completion action runs instead of advancing.
        if (PageInt == tipPage.Length - 1)
        {
            gameObject.SetActive(false);
            if (action != null)
                action();

        }
        else
        {
            PageInt += 1;
        }
    }
}
