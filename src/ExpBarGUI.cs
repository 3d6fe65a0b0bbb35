/*
 * Shows the owner's experience as a row of box textures plus a level label. Once the
 * PocoExperience is found, each frame sets the level text. At max level it lights every box;
 * otherwise it lights a number of boxes proportional to progress, redrawing only when that number
 * changes.
 */
using UnityEngine;
public class ExpBarGui : MonoBehaviour 
{
	// Reference to the expBars object
	public GameObject[] expBars;
	
	public float currentNumber=0;
	
	public float maxNumber=100;
	
	public int maxBarCount=8;
	
	public int targetBoxCount;
	
	public PocoExperience pocoExperience;
	
	// The player status to follow
	public PlayerStatus playerStatus;

	public GUIText playerLevelText;
	
	private int previousTargetBoxCount;
	
	public ExpBarGui()
	{}
	
	// Lookup and cache certain components.
	public virtual void Update()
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
		
		playerLevelText.text=pocoExperience.GetCurrentPocoLevel().ToString();

		if(pocoExperience.IsReachMaxLevel())
		{
			ShowAllBox(true);
		}
		else
		{
			maxNumber=pocoExperience.GetExperienceRequiredToLevelUp();
			currentNumber=pocoExperience.GetExperienceForThisLevel();
			// The cast truncates; for example, 8 bars with 30 of 100 experience gives 2.4, so 2
			// boxes.
			targetBoxCount=((int)(((maxBarCount*currentNumber)/maxNumber)));
			// An unchanged count leaves the boxes as they are, so they aren't toggled every frame.
			if((previousTargetBoxCount==targetBoxCount))
			{
				return;
			}
			
			ShowAllBox(false);
			// The clamp keeps the loop within the first maxBarCount entries of expBars when
			// experience exceeds the requirement.
			if(targetBoxCount > maxBarCount)
			{
				targetBoxCount=maxBarCount;
			}
			
			for(int boxCount = 0; (boxCount < targetBoxCount); ++boxCount)
			{
				expBars[boxCount].guiTexture.enabled=true;
			}
			previousTargetBoxCount=targetBoxCount;
		}
		
	}
	
	public	virtual void ShowAllBox(bool isShow)
	{
		foreach(GameObject expBar in expBars)
		{
			expBar.guiTexture.enabled=isShow;
		}
	}
}
