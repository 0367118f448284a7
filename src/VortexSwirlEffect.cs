/*
 * Plays a swirl on an NGUI sprite by driving its draw call's material. StartMotion zeroes angle
 * and runs Motion, which first waits for the material, then tweens angle up to 360 and back to 0.
 * While isMotioning, Update sends each changed angle to the shader as radians, together with
 * center and radius.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class VortexSwirlEffect : MonoBehaviour
{
    public Vector2 radius = new Vector2(1f, 1f); //半徑
    public float angle = 100f; //角度
    public Vector2 center = new Vector2(0.5f, 0.5f); //扭曲結果的中心點偏移

    private float preAngle = 0f;
    private Material mMaterial;
    private UIBasicSprite sprite;

    private bool isMotioning = false;

    private void Start()
    {
        preAngle = angle;
    }

    void Update()
    {
        if(mMaterial == null)
        {
            return;
        }

        if(isMotioning)
        {
            if (preAngle != angle)
            {
                SetVortexEffect();
                preAngle = angle;
            }
        }
    }

    private IEnumerator GetMaterial()
    {
        // Polls at the end of each frame until the sprite has a draw call whose dynamic material
        // can be used.
        while (mMaterial == null)
        {
            yield return new WaitForEndOfFrame();

            sprite = GetComponent<UIBasicSprite>();
            if (sprite != null)
            {
                UIDrawCall drawCall = sprite.drawCall;
                if (drawCall != null) //取得UIDrawCall的動態材質
                    mMaterial = drawCall.dynamicMaterial;
            }
        }
        yield return null;
    }

    private void SetVortexEffect()
    {
        mMaterial.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        mMaterial.SetFloat("_Angle", Mathf.Deg2Rad * angle);
    }

    public void StartMotion(float motionTime)
    {
        preAngle = angle = 0f;
        StartCoroutine(Motion(motionTime));
    }

    private IEnumerator Motion(float motionTime)
    {
        if(mMaterial == null)
        {
            yield return StartCoroutine(GetMaterial());
        }

        isMotioning = true;

        // Rise takes 55% and return 45% of motionTime, so 2 seconds gives 1.1 and 0.9.
        float riseTime = motionTime * 0.55f;
        float returnTime = motionTime * 0.45000002f;

        // HOTween finds the field by the name "angle", so renaming the field breaks the tween.
        HOTween.To(this, riseTime, new TweenParms().Prop("angle", 360).Ease(EaseType.EaseInOutQuad));
        yield return new WaitForSeconds(riseTime);

        HOTween.To(this, returnTime, new TweenParms().Prop("angle", 0).Ease(EaseType.EaseOutBack));
        yield return new WaitForSeconds(returnTime);

        isMotioning = false;
    }
}
