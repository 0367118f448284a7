/*
 * One row of the mine diary list: it takes a Diary item from the scroll list and shows its message
 * and time text; Close hides the row.
 */
using Packet;
using UnityEngine;

public class MineDiaryObject : TeldatiaWrapItem
{
    private Diary diary;

    [SerializeField]
    private UILabel messageText;

    [SerializeField]
    private UILabel timeText;
    

    protected override void SetItem(object _data)
    {
        // A null item leaves the labels with whatever text they had before.
        if (_data == null)
        {
            return;
        }
        
        diary = (Diary) _data;
        
        messageText.text = diary.GetMessage();
        timeText.text = diary.GetTimeString();
    }
    
    
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
