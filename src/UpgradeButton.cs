/*
 * Shows an upgrade button over a parent GUI texture for one element's skill controller. Update
 * finds the owner's controller and MovementController, aligns the texture to the parent's inset
 * plus offsets, and upgrades on the configured input button; a mouse click does the same. An
 * upgrade spends a skill point and sends an RPC. CheckSkillPoint shows the button only while the
 * controller can upgrade and points remain, and it is rechecked on level up, on upgrade and on
 * game reset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UpgradeButton : MonoBehaviour {
	
	public Controller controller;
	public MovementController movementController;
	
	public PlayerStatus playerStatus ;
	
	public ElementHub elementHub;
	
	public ElementTypes elementControllerType;
	
	public GameObject parentObject;
	
	public float offSetX;
	
	public float offSetY;
	
	public float offSetWidth;
	
	public float offSetHeight;
	
	public float fadingSpeed=3;
	
	public string upgradeButton="Null";
	
	public bool inputEnabled=true;
	
	public virtual void Start()
	{
		// A parent with a GUITexture is required, since GetParentPixelInset reads it every frame.
		parentObject = transform.parent.gameObject;
		// Registers for the notification that OnGameReset handles.
		NotificationCenter.DefaultCenter().AddObserver(this,"OnGameReset");
		// The default "Null" means no input button name has been set for the keyboard path.
		if(upgradeButton.Equals("Null"))
		{
			Debug.Log("Please set the upgrade button, else the upgrade button wouldn't usable");
		}
	}
	
	public virtual void Update()
	{
		if((playerStatus.GetOwnerObject()!=null))
		{
			if((controller==null))
			{
				controller=PocoGame.GetController(elementControllerType,playerStatus.GetOwnerObject());
			}
			
			if((movementController==null))
			{
				movementController=(MovementController)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(MovementController));
			}
		}
		else
		{
			return;
		}
		Rect parentPixelInset = GetParentPixelInset(parentObject);
		// For example, a parent at (100, 50, 64, 64) with offsets (4, 4, -8, -8) gives (104, 54,
		// 56, 56).
		guiTexture.pixelInset=new Rect((parentPixelInset.x+offSetX),(parentPixelInset.y+offSetY),(parentPixelInset.width+offSetWidth),(parentPixelInset.height+offSetHeight));
		if(inputEnabled&&Input.GetButtonDown(upgradeButton))
		{
			UpgradeSkill();
		}
	}
	
	
	public	virtual void SetInputEnabled(bool inputEnabled)
	{
		this.inputEnabled=inputEnabled;
	}
	
	public	virtual Rect GetParentPixelInset(GameObject parentObject)
	{
		return parentObject.guiTexture.pixelInset;
	}
	
	
	public virtual void OnMouseOver()
	{
		// Nothing to do before Update has found the owner's controllers.
		if(movementController==null)
			return;
		if(Input.GetMouseButtonDown(0))
		{
			UpgradeSkill();
		}
		// Movement input stays disabled while the pointer is over the button, until OnMouseExit
		// turns it back on.
		movementController.SetInputEnabled(false);
	}
	
	public virtual void UpgradeSkill()
	{
		// This is the same test CheckSkillPoint uses to decide whether the button is visible.
		if(controller.IsUpgradeAble() &&elementHub.GetCurrentSkillPoint() > 0)
		{
			elementHub.ReduceSkillPoint();
			// AllBuffered runs UpgradeSkillLevel on every peer, including ones that connect later.
			controller.networkView.RPC("UpgradeSkillLevel", RPCMode.AllBuffered);
			CheckSkillPoint();
			// The broadcast calls OnUpgrade on components in elementHub's hierarchy.
			elementHub.BroadcastMessage("OnUpgrade");
		}
	}
	
	public virtual void OnLevelUp()
	{
		// The running pulse is stopped first so two coroutines don't both change alpha, and alpha
		// is reset so the pulse starts from transparent.
		StopCoroutine("ShowPingPongAnimation");
		Color gtColor = guiTexture.color;
		gtColor.a=0;
		guiTexture.color=gtColor;
		CheckSkillPoint();
		StartCoroutine("ShowPingPongAnimation");
	}
	
	/// <summary>
	/// Raises alpha until it passes 0.5, then lowers it until it drops below 0, stepping by
	/// Time.deltaTime*fadingSpeed every 0.05 seconds. With maxRepeatCount 1, the loop ends on the
	/// second rise past 0.5, leaving the texture about half visible.
	/// </summary>
	public virtual IEnumerator ShowPingPongAnimation()
	{
		bool reverse = false;
		int repeatCount=0;
		
		int maxRepeatCount=1;
		while(true)
		{
			if(!reverse)
			{
				Color gtColor = guiTexture.color;
				gtColor.a+=Time.deltaTime*fadingSpeed;
				guiTexture.color=gtColor;
				if((guiTexture.color.a > 0.5f))
				{
					reverse=true;
					repeatCount++;
				}
			}
			else
			{
				Color gtColor = guiTexture.color;
				gtColor.a-=Time.deltaTime*fadingSpeed;
				guiTexture.color=gtColor;
				if((guiTexture.color.a < 0))
				{
					reverse=false;
				}
			}
			if(repeatCount>maxRepeatCount)
			{
				break;	
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	public virtual void OnUpgrade()
	{
		CheckSkillPoint();
	}
	
	public	virtual void OnGameReset(Notification notification)
	{
		CheckSkillPoint();
	}
	
	public	virtual void CheckSkillPoint()
	{
		if(controller.IsUpgradeAble() &&elementHub.GetCurrentSkillPoint() > 0)
		{
			guiTexture.enabled=true;
		}
		else
		{
			guiTexture.enabled=false;
		}
	}
	
	public virtual void OnMouseExit()
	{
		// The same null guard as OnMouseOver applies, since movementController is found only after
		// the owner exists.
		if(movementController!=null)
			movementController.SetInputEnabled(true);
	}
}
