/*
 * Counts down 20 seconds each time the object is enabled and shows whole seconds; at zero it
 * finishes the game through SoftUpdateGame.inst.
 */
using UnityEngine;

public class SoftUpdateGameButton : MonoBehaviour 
{
    float currentTime;

    public UILabel timeLabel;

    int time = 20;

	void Start() 
    {
	
	}

    void OnEnable()
    {
        currentTime = time;
    }

    void Update()
    {
        // True when this frame's step crosses a whole second. E.g. at 20.0 the remainder 0 is
        // within delta, so after subtracting 0.02 the label shows (int)19.98 + 1 = 20.
        var change = (currentTime % 1 <= Time.deltaTime);
        currentTime -= Time.deltaTime;

        if (change)
        {
            SetText();
        }

        if (currentTime <= 0)
        {
            TimeOver();
        }
    }

    void SetText()
    {
        var shownSeconds = (int)currentTime + 1;
        timeLabel.text = shownSeconds.ToString();
    }

    void TimeOver()
    {
        SoftUpdateGame.inst.OnClickCompleteButton();
        enabled = false;
    }
}
