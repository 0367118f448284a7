/*
 * Shows a short popup line with one portrait and an optional shine when a cleansing reveals
 * something, then hides it after 2.5 seconds. Awake registers the single instance, hides it and
 * loads five talk texts. The static Say uses that instance, so it works only after Awake and
 * before OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 天使之眼發現驚喜
/// </summary>
public class AngelEyeHurrah : MonoBehaviour
{
	[SerializeField]
	[Tooltip("頭像 (村民、妮雅、希蜜、露娜)")] private GameObject[] icons;
	[SerializeField]
	[Tooltip("對話框的文字")] private UILabel talkFrame;
	[Tooltip("閃亮效果")][SerializeField]
	private GameObject lightAnim;

	/// <summary>
	/// Filled in Awake; Say reads entries 0 to 4.
	/// </summary>
	private string[] texts;
	/// <summary>
	/// Handle of the running hide timer, kept so a new Say or OnDestroy can stop it.
	/// </summary>
	private IEnumerator closeRoutine;
	public static AngelEyeHurrah Inst { get; private set; }

	void Awake ()
	{
		Inst = this;
		gameObject.SetActive( false );
		lightAnim.SetActive( false );
        texts = new []
        { 
            TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_TALK_001" ),
            TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_TALK_002" ),
            TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_TALK_003" ),
            TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_TALK_004" ),
            TeldatiaModuleManager.dataModule.GetGameText( "ANGEL_EYE_TALK_005" )
        };
	}

	void Start ()
	{
	}
	
    public void OnDisable()
    {
        // Disabling a parent leaves activeSelf true; clearing it here keeps the popup hidden when
        // the parent becomes active again.
        if(gameObject.activeSelf)
            gameObject.SetActive(false);
    }

	void OnDestroy ()
	{
		if( closeRoutine != null ) TeldatiaThread.Stop( closeRoutine );
		Inst = null;
	}

	public static void Say( AngelEyeService.AngelEyeGridType type )
	{
		// Every type that reaches the loop sets a real portrait index; other types return without
		// showing anything.
		int i = -1;
		switch( type ) {
		case AngelEyeService.AngelEyeGridType.Gift:
			Inst.talkFrame.text = Inst.texts[0];
			Inst.lightAnim.SetActive( false );
			i = 0;
			break;
		case AngelEyeService.AngelEyeGridType.Money:
			Inst.talkFrame.text = Inst.texts[1];
			Inst.lightAnim.SetActive( false );
			i = 2;
			break;
		// Both mine types share the third line and portrait 3, with the shine on.
		case AngelEyeService.AngelEyeGridType.Mine_Money:
			Inst.talkFrame.text = Inst.texts[2];
			Inst.lightAnim.SetActive( true );
			i = 3;
			break;
		case AngelEyeService.AngelEyeGridType.Mine_ShopCoin:
			Inst.talkFrame.text = Inst.texts[2];
			Inst.lightAnim.SetActive( true );
			i = 3;
			break;
		case AngelEyeService.AngelEyeGridType.GoldChest:
			Inst.talkFrame.text = Inst.texts[3];
			Inst.lightAnim.SetActive( true );
			i = 1;
			break;
		case AngelEyeService.AngelEyeGridType.Monster:
			Inst.talkFrame.text = Inst.texts[4];
			Inst.lightAnim.SetActive( false );
			i = 3;
			break;
		default:
			return;
		}

		// Only the chosen portrait stays on.
		for( int iconIndex = 0; iconIndex < Inst.icons.Length; iconIndex++ ) {
			Inst.icons[iconIndex].SetActive( iconIndex == i );
		}

		Inst.gameObject.SetActive( true );

		// Restarting the timer gives each call a full 2.5 seconds, even when a popup is already
		// showing.
		if( Inst.closeRoutine != null ) TeldatiaThread.Stop( Inst.closeRoutine );
		Inst.closeRoutine = TeldatiaThread.Start( Inst.CloseRoutine() );
	}

	IEnumerator CloseRoutine ()
	{
		yield return new WaitForSeconds( 2.5f );
		gameObject.SetActive( false );
	}
}
