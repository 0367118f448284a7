/*
 * Holds a serialized label and replaces its text with the given string.
 */
using UnityEngine;

public class LevelUpScrollInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel LevelUpScrollInfoText;

    public void setLevelUpScrollInfoUpdate(string i_InfoText)
    {
        LevelUpScrollInfoText.text = i_InfoText;
    }
}
