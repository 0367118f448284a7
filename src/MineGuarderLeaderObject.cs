/// <summary>
/// Shows a mine guard leader. SetGuarderLeader fills the name, VIP level, level and power labels
/// from a Packet.Guarder, shows the object and starts LoadModel for the leader's partner. LoadModel
/// looks the partner up by leader id. An unknown id destroys any current model; a current model
/// whose name equals the partner's model name is kept; otherwise the prefab is loaded, instantiated
/// under modelParent, and its Animator is cached. Each new guarder clears isDead. CheckPlayDead
/// plays "Dead" only when that flag is set and an Animator exists, so SetDeadStatus works whether
/// it is called before or after the load finishes.
/// </summary>
public class MineGuarderLeaderObject : UnityEngine.MonoBehaviour
{
	private Packet.Guarder guarder;

	[UnityEngine.SerializeField]
	private UILabel guarderNameText;

	[UnityEngine.SerializeField]
	private UILabel guarderVipText;

	[UnityEngine.SerializeField]
	private UILabel guarderRankText;

	[UnityEngine.SerializeField]
	private UILabel guarderPowerText;

	[UnityEngine.SerializeField]
	private UnityEngine.Transform modelParent;

	private bool isDead;

	private UnityEngine.GameObject model;

	private UnityEngine.Animator modelAnim;

	public void SetGuarderLeader(Packet.Guarder _guarder)
	{
		this.guarder = _guarder;
		this.isDead = false;
		this.guarderNameText.text = _guarder.name;
		this.guarderVipText.text = _guarder.vipLv.ToString();
		this.guarderRankText.text = _guarder.lv.ToString();
		this.guarderPowerText.text = _guarder.power.ToString();
		base.gameObject.SetActive(true);
		base.StartCoroutine(this.LoadModel(_guarder.leader));
	}

	private System.Collections.IEnumerator LoadModel(Packet.LeaderPartnerDisplay _leaderPartnerDisplay)
	{
		PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(_leaderPartnerDisplay.leaderId);
		if (partnerData == null)
		{
			if (this.model != null)
			{
				UnityEngine.Object.DestroyImmediate(this.model);
			}
		}
		else
		{
			if (this.model != null)
			{
				if (this.model.name == partnerData.model)
				{
					this.CheckPlayDead();
					yield break;
				}
				UnityEngine.Object.DestroyImmediate(this.model);
			}
			yield return base.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.model, delegate(UnityEngine.GameObject prefab)
			{
				if (prefab == null)
				{
					return;
				}
				this.model = CreateUtils.CreateByPrefab(prefab, this.modelParent, true);
				this.modelAnim = this.model.GetComponent<UnityEngine.Animator>();
			}));
			this.CheckPlayDead();
		}
		yield break;
	}

	public void SetDeadStatus()
	{
		this.isDead = true;
		this.CheckPlayDead();
	}

	private void CheckPlayDead()
	{
		if (this.modelAnim == null)
		{
			return;
		}
		if (!this.isDead)
		{
			return;
		}
		this.modelAnim.Play("Dead");
	}
}
