/*
 * Overrides the post-dialogue hook to open a partner summon effect window: one callback hides the
 * tutorial mask, and the other shows the tips and restores the mask.
 */
using UnityEngine;
using System.Linq;
public class SheameyTutorialStep : TutorialStep
{
	protected override void AfterTalk()
	{
		PartnerData sheamey = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().FirstOrDefault(x=>x.id==2101000002);
		SummonPartnerEffectWindow.OpenByResources(sheamey, () => 
		{
			TutorialManager.Inst.mask.SetActive(false);
		}, () => 
		{
			base.AfterTalk();
			TutorialManager.Inst.mask.SetActive(true);
		});
	}
}
