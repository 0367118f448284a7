/*
 * Shows each splash object in turn for its time from splashTimeList, skipping entries flagged in
 * splashDisabledList, then loads nextSceneName. Any key press ends the sequence at once. The index
 * field drives everything, with -1 meaning done, and the timers count down in place inside the
 * array.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashSceneManager : MonoBehaviour
{
    public GameObject[] splashList;
    public float[] splashTimeList;
    public bool[] splashDisabledList;
    [Tooltip("最後一個Splash是否要關閉")]
    public bool isInactiveLastSplash = false;
    public string nextSceneName;
    private int index = -1;

    // Use this for initialization
    void Start()
    {
        Next();

        for (int i = 0; i < splashList.Length; i++)
            splashList[i].SetActive(i == index);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown) Skip();

        if (index < 0)
        {
            enabled = false;
            TeldatiaSceneManager.LoadScene(nextSceneName);
        }
        else
        {
            splashTimeList[index] = Mathf.Max(splashTimeList[index] - Time.deltaTime, 0f);
            if (splashTimeList[index] <= 0f)
            {
                int idx = index;
                Next();
                if (index > -1)
                {
                    splashList[idx].SetActive(false);
                    splashList[index].SetActive(true);
                }
                else if (isInactiveLastSplash)
                    splashList[idx].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Advances past disabled entries: with flags false, true, false and index 0, the next index is
    /// 2. Running off the end sets -1.
    /// </summary>
    private void Next()
    {
        do
        {
            index++;
        } while (index < splashList.Length && splashDisabledList[index]);

        if (index >= splashList.Length)
            index = -1;
    }

    private void Skip()
    {
        index = -1;
    }
}
