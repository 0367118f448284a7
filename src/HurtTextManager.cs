/*
 * Shows floating damage numbers and buff labels over battle targets, using recycled copies of
 * template objects. Start registers each template with the BaseView effect helpers. The Play
 * overloads pick a template from the hit, critical and element flags, and PlayEffectWithRecycle
 * hands back a copy that is filled with digits, placed over the target and animated. Placement
 * maps a world position through gameCamera's viewport into uiCamera's space, so gameCamera must be
 * set by Init or Change3DCamera before any text is placed.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.View;

public class HurtTextManager : BaseView
{

    public GameObject redTextOriginal;
    public GameObject redCriTextOriginal;
    public GameObject whiteTextOriginal;
    public GameObject whiteCriTextOriginal;
    public GameObject yellowTextOriginal;
    public GameObject yellowCriTextOriginal;
    public GameObject whiteTextMinOriginal;
    public GameObject greenTextOriginal;
    public GameObject BuffTextOriginal;

    /// <summary>
    /// Animation state names indexed by digit count minus one, so the array needs one entry for
    /// each possible length, up to seven.
    /// </summary>
    public string[] animNames;

    public Camera gameCamera;
    Camera uiCamera;

    public static HurtTextManager Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
    }
    public void OnDestroy()
    {
        Instance = null;
    }
    public void SetChildActivty(bool activity)
    {
        if (activity)
        {
            this.transform.localPosition = Vector3.zero;
        }
        else
        {
            // Hides the text layer by moving it far off screen rather than deactivating it.
            this.transform.localPosition = new Vector3(1000000, 0, 0);
        }
    }
    void Start()
    {
        // Camera.main returns the camera tagged MainCamera, so that camera is used as uiCamera.
        uiCamera = Camera.main;
		// Every template is registered here before any Play call asks for it by object name; the
		// count passed is 5 for plain white, yellow and small white numbers, 3 for their critical
		// forms and 1 for the rest.
		CreateEffect(ControlType.Animator, redTextOriginal.gameObject, 1);
		CreateEffect(ControlType.Animator, redCriTextOriginal.gameObject, 1);
		CreateEffect(ControlType.Animator, whiteTextOriginal.gameObject, 5);
		CreateEffect(ControlType.Animator, whiteCriTextOriginal.gameObject, 3);
		CreateEffect(ControlType.Animator, yellowTextOriginal.gameObject, 5);
		CreateEffect(ControlType.Animator, yellowCriTextOriginal.gameObject, 3);
		CreateEffect(ControlType.Animator, whiteTextMinOriginal.gameObject, 5);
		CreateEffect(ControlType.Animator, greenTextOriginal.gameObject, 1);
		CreateEffect(ControlType.Animator, BuffTextOriginal.gameObject, 1);
    }
    public void Init(Camera camera)
    {
        gameCamera = camera;
    }
    public void Play(Transform target, int value, bool isCri)
    {
        if (isCri)
        {
            Play(target, value, HurtText.Type.RedCri);
        }
        else
        {
            Play(target, value, HurtText.Type.Red);
        }
    }

    public void Play(Transform target, int value, Formula.ElementHurtAdd elementHurtAdd, bool isCri, bool isHit)
    {
        // A miss shows the small white number; a hit shows white for None or Lower, yellow for
        // Add, and nothing for any other element value.
        if (isHit)
        {
            switch (elementHurtAdd)
            {
                case Formula.ElementHurtAdd.None:
                case Formula.ElementHurtAdd.Lower:
                    {
                        if (isCri)
                        {
                            Play(target, value, HurtText.Type.WhiteCri);
                        }
                        else
                        {
                            Play(target, value, HurtText.Type.White);
                        }
                    }
                    break;
                case Formula.ElementHurtAdd.Add:
                    {
                        if (isCri)
                        {
                            Play(target, value, HurtText.Type.YellowCri);
                        }
                        else
                        {
                            Play(target, value, HurtText.Type.Yellow);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            Play(target, value, HurtText.Type.WhiteMin);
        }
    }

    public void Play(Transform target, int value, HurtText.Type type)
    {
        // Caps values at seven digits, so 12,345,678 becomes 9999999.
        if (value > 9999999)
        {
            value = 9999999;
        }
        string content = value.ToString();

        GameObject template = null;
        switch (type)
        {
            case HurtText.Type.Red:
                template = redTextOriginal;
                break;
            case HurtText.Type.RedCri:
                template = redCriTextOriginal;
                break;
            case HurtText.Type.White:
                template = whiteTextOriginal;
                break;
            case HurtText.Type.WhiteCri:
                template = whiteCriTextOriginal;
                break;
            case HurtText.Type.Yellow:
                template = yellowTextOriginal;
                break;
            case HurtText.Type.YellowCri:
                template = yellowCriTextOriginal;
                break;
            case HurtText.Type.Green:
                template = greenTextOriginal;
                break;
            case HurtText.Type.WhiteMin:
                template = whiteTextMinOriginal;
                break;
            default:
                break;
        }
        // Checked after the template is chosen; a null target shows nothing.
        if (target == null)
            return;

        PlayEffectWithRecycle(template.gameObject.name, Vector3.zero, null, null, delegate (GameObject hurtTextObj)
        {
            hurtTextObj.transform.localPosition = Vector3.zero;
            ConverToUIPos(hurtTextObj, target.position);
            HurtText hurtTextSc = hurtTextObj.GetComponent<HurtText>();
            // Fills one digit label per character, so for 12345 digits 0 to 4 are set and
            // animNames[4] is played.
            for (int i = 0; i < content.Length; i++)
            {
                hurtTextSc.digits[i].text = content[i].ToString();
            }
            int index = content.Length - 1;
            hurtTextObj.transform.Find("Ani").GetComponent<Animator>().Play(animNames[index]);
        }, 1);
    }

    public void Change3DCamera(Camera setCamera)
    {
        if (setCamera != null)
        {
            // A null camera falls back to the main camera from CameraManager.
            gameCamera = setCamera;
        }
        else
        {
            gameCamera = CameraManager.instance.mainCamera;
        }
    }

    public void PlayBuffText(Transform target, string text)
    {
        if (target == null)
        {
            return;
        }
        // An empty string or the value -1 means no buff text is shown.
        if (text == string.Empty || text == "-1")
        {
            return;
        }
        PlayEffectWithRecycle(BuffTextOriginal.gameObject.name, target.position, null, null, (GameObject buffTextObj) =>
        {
            HurtText buffTextSc = buffTextObj.GetComponent<HurtText>();
            // Buff text uses only the first label and gets a leading plus, so "ATK" shows as
            // "+ATK".
            buffTextSc.digits[0].text = "+" + text;
            buffTextSc.transform.localScale = Vector3.one;
            ConverToUIPos(buffTextSc.gameObject, target.position);
        }, 1);
    }

    public void ConverToUIPos(GameObject buffText, Vector3 targetPos)
    {
        // Without a game camera, the text stays wherever the recycle call put it.
        if (gameCamera == null)
            return;
        // Both cameras share viewport coordinates, so the target's screen-relative spot under
        // gameCamera becomes a world point under uiCamera.
        Vector3 gameCameraVector = gameCamera.WorldToViewportPoint(targetPos);
        buffText.transform.position = uiCamera.ViewportToWorldPoint(gameCameraVector);
        var localPosition = buffText.transform.localPosition;
        // Flooring the local coordinates snaps the text to whole units, so (12.7, -3.2) becomes
        // (12, -4); z is zeroed to keep the text on the UI plane.
        localPosition.x = Mathf.FloorToInt(localPosition.x);
        localPosition.y = Mathf.FloorToInt(localPosition.y);
        localPosition.z = 0;
        buffText.transform.localPosition = localPosition;
    }
}
