using UnityEngine;

public class LogoAnnouncementWindow : MonoBehaviour
{
	// Public variables
	public UILabel infoText = null;
	
	// Methods
	void Start()
	{
	}
}
