/*
 * Feeds the shared bar with the owner's experience. At max level it pins the bar full; otherwise
 * it uses experience within the current level against the amount needed to level up.
 */
using UnityEngine;
public class ExperienceBarGui : GuiBarGui {
	
	public PocoExperience pocoExperience;

	public ExperienceBarGui()
	{
	}
	
	public override void Update()
	{
		if((playerStatus.GetOwnerObject()!=null))
		{
			if((pocoExperience==null))
			{
				pocoExperience=(PocoExperience)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(PocoExperience));
			}
		}
		else
		{
			return;
		}
		
		if(pocoExperience.IsReachMaxLevel())
		{
			// At max level maxNumber keeps its last value, so current equals max and the bar reads
			// full.
			currentNumber=maxNumber;
		}
		else
		{
			currentNumber=pocoExperience.GetExperienceForThisLevel();
			maxNumber=pocoExperience.GetExperienceRequiredToLevelUp();
		}
		
		base.Update();
	}
	
}
