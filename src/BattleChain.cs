/*
 * Shows and releases the chain overlays that mark a hero's skill and Fever soul attack as sealed.
 * Sealing restarts both chain objects. Releasing plays the release animation and then hides the
 * chains one after the other.
 */
using UnityEngine;
using System.Collections;

public class BattleChain : MonoBehaviour
{
    [Tooltip("技能封鎖物件")]
    public GameObject skillChain;
    [Tooltip("Fever聖靈攻擊封鎖物件")]
    public GameObject soulChain;
    [Tooltip("技能封鎖動畫")]
    Animator skillChainAnim;
    [Tooltip("Fever聖靈攻擊封鎖動畫")]
    Animator soulChainAnim;

    public bool lastThisHeroSeal = false;
    string chainLockReleaseAnim = "ChainLockRelease";

    void Start()
    {
        skillChainAnim = skillChain.GetComponent<Animator>();
        soulChainAnim = soulChain.GetComponent<Animator>();
    }

    void Update()
    {

    }

    public void SetSkillSealTrue ()
    {
        Debug.Log("SetSkillSealTrue");
        // Cancels a pending SetSkillSealFalse so it cannot hide chains that were just shown again.
        StopAllCoroutines();
        // Turning each object off and then on restarts its animation from the entry state.
        skillChain.SetActive(false);
        skillChain.SetActive(true);
        soulChain.SetActive(false);
        soulChain.SetActive(true);
        lastThisHeroSeal = true;
    }

    /// <summary>
    /// Must be run with StartCoroutine. The soul chain hides 0.25 s after the release starts, and
    /// the skill chain at 0.5 s.
    /// </summary>
    public IEnumerator SetSkillSealFalse ()
    {
        Debug.Log("SetSkillSealFalse");
        skillChainAnim.Play(chainLockReleaseAnim);
        soulChainAnim.Play(chainLockReleaseAnim);
        lastThisHeroSeal = false;
        yield return new WaitForSeconds(0.25f);
        Debug.Log("soulChain.gameObject.SetActive(false);");
        soulChain.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        Debug.Log("skillChain.gameObject.SetActive(false);");
        skillChain.gameObject.SetActive(false);
    }
}
