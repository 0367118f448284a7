using UnityEngine;

public class LeagueBuyStudyDetailInfo : MonoBehaviour {
    [SerializeField]
    private UILabel StudyDetailTitleText;
    [SerializeField]
    private UILabel StudyDetailText;
    /// <summary>
    /// Both labels are set from the caller's strings as given.
    /// </summary>
    public void setStudyDetailTextInfo(string i_titletext, string i_detailtext)
    {
        StudyDetailTitleText.text = i_titletext;
        StudyDetailText.text = i_detailtext;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
