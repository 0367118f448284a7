/*
 * Pages through tutorial tip objects, keeping only the current page active; stepping past the last
 * page hides the tip and runs the optional action.
 */
using UnityEngine;

public class TutorialTipObject : MonoBehaviour
{
    public GameObject[] tipPage;
    public System.Action action;

    private int _pageInt;

    private int PageInt
    {
        get { return _pageInt; }
        // Setting the page activates only the matching index; a value outside the array hides all
        // pages.
        set
        {
            _pageInt = value;
            for (int i = 0; i < tipPage.Length; i++)
            {
                tipPage[i].SetActive(_pageInt == i);
            }
        }
    }

    public int tipObjectPageInt
    {
        get { return PageInt; }
    }
    void Start()
    {
        PageInt = 0;
    }

    /// <summary>
    /// With three pages, calls move from page 0 to 1 to 2, and the next call closes the tip and
    /// runs the action.
    /// </summary>
    public void NextPage()
    {
        if (PageInt == tipPage.Length - 1)
        {
            gameObject.SetActive(false);
            if (action != null)
            {
                action();
            }
        }
        else
        {
            PageInt += 1;
        }
    }
}
