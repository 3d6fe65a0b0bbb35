/*
 * Connects to the Kongregate API once, on the first Update, and copies the user's identity into
 * PlayerManager. A guest is given id "0" and a sign-in listener; a later sign-in updates
 * PlayerManager and refreshes the local player's name.
 */
using UnityEngine;
public class KongregateManager : MonoBehaviour {
	static KongregateManager() 
	{
		calledOnce=false;
	}
	
	/// <summary>
	/// This flag is static and shared by every instance, so only the first Update of any
	/// KongregateManager tries to connect.
	/// </summary>
	public static bool calledOnce;
	
	public KongregateManager()
	{}
	
	public virtual void Update()
	{
        if (!calledOnce)
        {
			// The flag is set before the lookup, so a missing API instance is not retried every
			// frame.
			calledOnce=true;
            KongregateAPI api = KongregateAPI.getInstance();
            // Connecting is skipped when the status already shows a normal or guest login.
            if (api && api.getAPIStatus() != KongregateAPIState.LOGIN_NORMAL && api.getAPIStatus() != KongregateAPIState.LOGIN_GUEST)
            {
                api.connectToKongregate(OnKongregateConnectionSuccessful);
            }
        }
	}
	
	public	virtual void OnKongregateConnectionSuccessful()
	{
		KongregateAPI api = KongregateAPI.getInstance();
		string tempUserid = api.getKongregateUserID();
		string tempName = api.getKongregateUserName();
		// A user id of "0" marks a guest, whose sign-in is awaited through the listener.
		if((tempUserid=="0"))
		{
            PlayerManager.instance.SetId("0");
			api.listenForKongregateUserSignIn(OnKongregateSignInDuringGame);
		}
		else
		{
			PlayerManager.instance.SetName(tempName);
		}
	}
	
	public	virtual void OnKongregateSignInDuringGame()
	{
		KongregateAPI api = KongregateAPI.getInstance();
		string tempUserid = api.getKongregateUserID();
		string tempName = api.getKongregateUserName();

        PlayerManager.instance.SetId(tempUserid);
        PlayerManager.instance.SetName(tempName);

        // Only the first object tagged Player whose networkView is locally owned has its name
        // refreshed.
        GameObject[] tempList = GameObject.FindGameObjectsWithTag("Player");
        int listCount = tempList.Length;
        for (int count = 0; count < listCount; ++count)
        {
            GameObject tempPlayerObject = tempList[count];
            if (tempPlayerObject.networkView.isMine)
            {
                ((Player_CameraRelative)tempPlayerObject.GetComponentInChildren(typeof(Player_CameraRelative))).SetupGamePlayerName();
                break;
            }
        }
	}
}
