using UnityEngine;
using System;
// Access to Kongregate's JS API. This script must be attached to a GameObject.

// usage:
// get the instance with getInstance, then call connectToKongregate with a callback
// that is invoked once the API was loaded.
[Serializable]
public class KongregateAPI : MonoBehaviour {
	
	// static singleton instance.
	private static KongregateAPI instance;
	
	// the current user's API status
	private static KongregateAPIState apiStatus;
	
	// The Kongregate User id.
	public static string kongregateUserID;
	
	// The Kongregate user name.
	public static string kongregateUserName;
	
	// The Kongregate user's game token.
	public static string kongregateAuthToken;
	
	private static Action callback_OnKongregateAPILoaded;
	private static Action callback_OnKongregateUserSignIn;
	
	/******************************
		 External API Methods    
	 ******************************/
	
	// must be called before each other method.
	public static KongregateAPI getInstance()
	{
		// The first call searches the scene and resets the status to NOT_READY. Later calls return
		// the cached instance.
		if(!instance)
		{
			instance=(KongregateAPI) FindObjectOfType(typeof(KongregateAPI));
			apiStatus=KongregateAPIState.NOT_READY;
			if(!instance)
			{
				Debug.LogError("Please attach the KongregateAPI script to a Game Object.");
				return null;
			}
		}
		return instance;
	}
	
	// Get the current status of the API.
	public	virtual KongregateAPIState getAPIStatus()
	{
		return apiStatus;
	}
	
	// registers an action that is called when the API was loaded successfully.
	public virtual void connectToKongregate(Action callbackFunction)
	{
		string gameObjectName = getInstance().name;
		apiStatus=KongregateAPIState.WAITING;
        // Asks the page script to start the API, then call OnKongregateAPILoaded on this object by
        // name. If the page has no support script, nothing is called and the status stays WAITING.
        Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined'){"+
            " kongregateUnitySupport.initAPI('"+gameObjectName+"', 'OnKongregateAPILoaded');"+
            "};");
		
		// Only one callback is kept. A later call replaces the earlier one.
		callback_OnKongregateAPILoaded=callbackFunction;
	}
	
	// internal use only.
	public	virtual void OnKongregateAPILoaded(string userInfoString)
	{
		// The message must hold id, name and token, separated by '|'.
		string[] info = userInfoString.Split(("|")[0]);
		kongregateUserID=info[0];
		kongregateUserName=info[1];
		kongregateAuthToken=info[2];
        // A user id of "0" marks a guest.
        apiStatus=((kongregateUserID=="0")?KongregateAPIState.LOGIN_GUEST:KongregateAPIState.LOGIN_NORMAL);
		if(callback_OnKongregateAPILoaded!=null)
		{
			callback_OnKongregateAPILoaded();
		}
	}
	
	// register a delegate to detect a Kongregate sign-in.
	public virtual void listenForKongregateUserSignIn(Action callbackFunction)
	{
		string gameObjectName = getInstance().name;
        // Registers a page login listener. It sends the new id, name and token back in the same
        // '|' format.
        Application.ExternalEval(
            "kongregate.services.addEventListener('login', function(){" +
            "   var services = kongregate.services;" +
            "   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
            "   kongregateUnitySupport.getUnityObject().SendMessage('" + gameObjectName + "', 'OnKongregateUserSignedIn', params);" +
            "});");
        callback_OnKongregateUserSignIn=callbackFunction;
	}
	
	// internal use only.
	public	virtual void OnKongregateUserSignedIn(string userInfoString)
	{
		// Like the load handler, this one sets apiStatus from the new id.
		string[] info = userInfoString.Split(("|")[0]);
		kongregateUserID=info[0];
		kongregateUserName=info[1];
		kongregateAuthToken=info[2];
		apiStatus=((kongregateUserID=="0")?KongregateAPIState.LOGIN_GUEST:KongregateAPIState.LOGIN_NORMAL);
		if(callback_OnKongregateUserSignIn!=null)
		{
			callback_OnKongregateUserSignIn();
		}
	}
	
	// Get the UserID of the current user.
	public	virtual string getKongregateUserID()
	{
		// Null comes back as an empty string.
		return (!String.IsNullOrEmpty(kongregateUserID)?kongregateUserID:string.Empty);
	}
	
	// Get the user name of the current user.
	public	virtual string getKongregateUserName()
	{
		return (!String.IsNullOrEmpty(kongregateUserName)?kongregateUserName:string.Empty);
	}
	
	// Get the GameToken of the current user.
	public	virtual string getKongregateAuthToken()
	{
		return (!String.IsNullOrEmpty(kongregateAuthToken)?kongregateAuthToken:string.Empty);
	}
}
