/*
 * Gates a feature behind tutorial progress and player level. Check compares both against this
 * object's progress and lv thresholds. When both are met it hides the mask, restores the saved
 * sprite colours, enables the model collider and shows the hint; otherwise it does the reverse and
 * grays the sprites. The execute setting picks when Check runs: every frame, once in Start, or in
 * Start and on each later enable. OnEnable also lays the mask over the first child sprite that has
 * a BoxCollider, and OnClick_Mask shows a floating message built from lv.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// 相關條件
/// </summary>
/// <remarks>
/// 目前都是透過本物件啟用系統
/// </remarks>
public class TutorialMark : MonoBehaviour
{
	/// <summary>
	/// 是2DUI
	/// 目前用2D UI判定，要使用的地方自己要打開所有3DUI，即可讓gameObject取得教學資訊
	/// </summary>
	/// <value><c>true</c> if is2D UI</value>
	public bool is2DUI;

	/// <summary>
	/// 開啟此系統所需要的等級。
	/// </summary>
	public int lv;
	/// <summary>
	/// 開啟此系統所需要的紀錄。
	/// </summary>
	public int progress;

	[SerializeField]
	[Tooltip("執行時機")]
	private ExecuteMethod execute;

	enum ExecuteMethod
	{
		OnUpdate,
		OnStart,
		OnEnable
	}

	
	[Tooltip("3D模型")]
	public Collider model;
	
	/// <summary>
	/// 教學階段遮罩
	/// </summary>
	public GameObject mask;
	/// <summary>
	/// 遮蔽物件
	/// </summary>
	public UISprite[] sprites;
	
	private ITutorialService tutorialService;
	private IPlayerService playerService;

	/// <summary>
	/// One array per entry of sprites, captured in Start: four colours for a UIButton sprite and
	/// one for a plain sprite, matching the indexes SetSpriteColors writes.
	/// </summary>
	private Color[][] colorTints;
	private Color grayColor;
	private Vector3 defaultModelScale;

	[Tooltip("功能驚嘆號")]
	public GameObject hint;

	void Start()
	{ 
		var dataModule = TeldatiaModuleManager.dataModule;
		this.tutorialService = dataModule.tutorialService;
		this.playerService = dataModule.playerService;

		//讀取裝備按鈕顏色
		if (sprites != null)
		{
			this.colorTints = sprites.Select(x => GetSpriteColors(x)).ToArray();
		}

		//定灰色
		this.grayColor = new Color(75 / (float)255, 75 / (float)255, 75 / (float)255);

		//換裝鍵放大大小
		if (model != null)
		{
			this.defaultModelScale = model.transform.localScale;
		}

		// OnEnable mode also checks here because, on the first enable, OnEnable fires before Start
		// while tutorialService is still null, so its guard skips the check.
		if (execute == ExecuteMethod.OnStart || execute == ExecuteMethod.OnEnable)
		{
			this.Check();
		}
	}

	/// <summary>
	/// 2014.9.12 修改過。
	/// 在按鈕上（UIButton），由於UIButton繼承UIWidget，UIWidget繼承UIRect，
	/// Wedgit中有Color32。而改字顏色、按者的表情。
	/// 因UIButton可能會停效果約，lockSpeed、holdTime，故要各種顏色，一併儲存起來。
	/// </summary>
	/// <returns>The sprite colors.</returns>
	/// <param name="sprite">Sprite.</param>
	private Color[] GetSpriteColors(UISprite sprite)
	{
		var button = sprite.GetComponent<UIButton>();
		if (button == null)
		{
			return new Color[] { sprite.color };
		}
		else
		{
			return new Color[] { button.defaultColor, button.hover, button.pressed, button.disabledColor };
		}
	}
	/// <summary>
	/// Plain sprites only read colors[0], so the four-entry gray array used in Check works for both
	/// kinds.
	/// </summary>
	private void SetSpriteColors(UISprite sprite, Color[] colors)
	{
		var button = sprite.GetComponent<UIButton>();
		if (button == null)
		{
			sprite.color = colors[0];
		}
		else
		{
			button.defaultColor = colors[0];
			button.hover = colors[1];
			button.pressed = colors[2];
			button.disabledColor = colors[3];
		}
	}

	/// <summary>
	/// 若開啟了按鈕，需於此copy位置與大小給遮罩
	/// </summary>
	private void OnEnable()
	{
		if (this.mask != null)
		{
			//找出初始 & 遮罩按鈕
			var sprite_original = this.transform.GetComponentsInChildren<UISprite>(true).FirstOrDefault(x => x.GetComponent<BoxCollider>() != null);
			var sprite_mask = this.mask;

			// 改變遮罩的位置、角度
			sprite_mask.transform.position = sprite_original.transform.position;
			sprite_mask.transform.rotation = sprite_original.transform.rotation;
			sprite_mask.transform.localScale = sprite_original.transform.localScale;


			// 改變遮罩圖的寬高
			var widget_mask = sprite_mask.GetComponent<UIWidget>();
			// One depth above the original so the mask draws over it. Sizes round up: a collider
			// width of 120.4 becomes 121.
			widget_mask.depth = sprite_original.depth + 1;
			// Turned off so the widget does not resize the copied collider to its own dimensions.
			widget_mask.autoResizeBoxCollider = false;
			widget_mask.width = Mathf.CeilToInt(sprite_original.GetComponent<BoxCollider>().size.x);
			widget_mask.height = Mathf.CeilToInt(sprite_original.GetComponent<BoxCollider>().size.y);

			// 改變遮罩柴撞箱的形狀
			var collider_mask = sprite_mask.GetComponent<BoxCollider>();
			collider_mask.center = sprite_original.GetComponent<BoxCollider>().center;
			collider_mask.size = sprite_original.GetComponent<BoxCollider>().size;
		}

		if (execute == ExecuteMethod.OnEnable && this.tutorialService != null)
		{
			this.Check();
		}
	}


	private void Update()
	{
		// 每幀監測是否開啟教學功能
		if (execute == ExecuteMethod.OnUpdate)
		{
			this.Check();
		}
	}

	public void OnClick_Mask()
	{
		FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("SYSTEM_LIMIT_TOOLTIP", lv));
	}

	/// <summary>
	/// 監測是否開啟教學功能
	/// </summary>
	private void Check()
	{
		// Both thresholds must be met. Example: with progress 150 and lv 3, tutorial progress 160
		// at player level 2 keeps the feature locked.
		bool state = (tutorialService.progress >= progress &&
		              playerService.Level >= lv);

		if (state)
		{
			// 當開啟此功能時
			if (this.mask != null)
			{
				this.mask.SetActive(false);

				for (int i = 0; i < this.sprites.Length; i++)
				{
					SetSpriteColors(this.sprites[i], this.colorTints[i]);
				}
			}

			// Unity's object truthiness also treats a destroyed collider as absent.
			if (this.model)
			{
				this.model.enabled = true;
			}

			//功能提示圖
			if (this.hint != null)
			{
				this.hint.SetActive(true);
			}
		}
		else
		{
			// 當關閉此功能時
			if (this.mask != null)
			{
				this.mask.SetActive(true);

				for (int i = 0; i < this.sprites.Length; i++)
				{
					SetSpriteColors(this.sprites[i], new Color[] { this.grayColor, this.grayColor, this.grayColor, this.grayColor });
				}
			}

			if (this.model)
			{
				this.model.enabled = false;
			}

			//功能提示圖
			if (this.hint != null)
			{
				this.hint.SetActive(false);
			}
		}
	}
}
