/*
 * Base for story text boxes: a subclass's ShowText supplies the data and callback, SetText types
 * the text through a TeldatiaTypeWriter, and TextEnd runs the callback when typing finishes or
 * TextFF forces it.
 */
using System;
using UnityEngine;

/// <summary>
/// 故事系統文字選單抽象類
/// </summary>
public abstract class StoryTextAbstract : MonoBehaviour
{
    protected const string TEXT_COLOR_BLACK = "[132426]";
    private const string TEXT_COLOR_WHITE = "[E8E8E8]";
    private const int TYPE_PER_SECOND = 20;
    [SerializeField]
    protected UILabel text;
    private TeldatiaTypeWriter writer;
    protected StoryData storyData;
    protected Action textEndFunc;

    public void TextFF()
    {
        writer.Complete();
        TextEnd();
    }

    protected void SetText()
    {
        if (writer == null)
        {
            // The writer is added on first use and reused for later lines.
            writer = text.gameObject.AddComponent<TeldatiaTypeWriter>();
        }

        string storyText = storyData.text;
        SetTextColor(ref storyText);
        writer.StartWriter(storyText, TYPE_PER_SECOND, TextEnd, false);
        StorySystem.Log("StoryTextAbstract.SetText()：「文字框文字」=" + storyText);
    }

    private void SetTextColor(ref string storyText)
    {
        // The base color is reset to white before the two tag replacements, so the inline color
        // tags decide what is shown.
        text.color = Color.white;
        storyText = storyText.Replace("[000000]", TEXT_COLOR_BLACK);
        storyText = storyText.Replace("[FFFFFF]", TEXT_COLOR_WHITE);
    }

    private void TextEnd()
    {
        textEndFunc();
        StorySystem.Log("StoryTextAbstract.TextEnd()：對話結束！");
    }

    public abstract void ShowText(StoryData storyData, Action textEndFunc);
}
