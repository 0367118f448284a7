/*
 * Plays a two-stage refine effect. PlayAnimation shows this object and starts the word animator.
 * After 0.5 s the star animator starts, and after another 0.5 s both animator objects are hidden,
 * about one second in total.
 */
using UnityEngine;
using System.Collections;

public class SingleTreasureRefineAnimationWord : MonoBehaviour {

    [SerializeField]
    Animator wordAnimator;
    [SerializeField]
    Animator starAnimator;
	// Use this for initialization
	void Start () {
	
	}

    public void PlayAnimation()
    {
        // Unity can't start a coroutine on an inactive object, so the object is activated first.
        gameObject.SetActive(true);
        StartCoroutine("PlayWordAnimator");
    }

    IEnumerator PlayWordAnimator()
    {
        wordAnimator.gameObject.SetActive(true);
        wordAnimator.Play(0);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("PlayStarAnimator");   
    }

    IEnumerator PlayStarAnimator()
    {
        starAnimator.gameObject.SetActive(true);
        starAnimator.Play(0);        
        yield return new WaitForSeconds(0.5f);
        // The word animator stays visible through the star stage, so the two overlap for 0.5 s.
        wordAnimator.gameObject.SetActive(false);
        starAnimator.gameObject.SetActive(false);
    }


}
