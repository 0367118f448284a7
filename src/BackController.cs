/*
 * Click handler that returns to the previous view through View.Prev.
 */
using UnityEngine;

public class BackController : MonoBehaviour 
{
    public void OnClick()
    { 
        View.Prev();
    }
}
