/*
 * Keeps one player's orb count, its highest value and short orb combos, and turns orb changes into
 * a jet pack fuel modifier, tips and a warning to other players near a win. Start needs
 * ownerObject to be set, because it fetches the Dash and PocoExperience children from it before
 * Update uses them. Each orb gain restarts the combo timer, updates highestOrb and, on the owning
 * side only, checks the almost-win threshold.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Wallet : MonoBehaviour {

	public GameObject ownerObject;
	public float comboOrbDuration = 3;		// duration where combo happen
	/// <summary>
	/// Fraction of the orbs required to win: with 20 required the threshold is 17, so counts from
	/// 17 to 19 are the warning range.
	/// </summary>
	public float almostWinPercentages = 0.85f;
	private int highestOrb;
	private int previousCurrentOrb;

	private WalletState currentState = WalletState.Idle;
	private Dash dash;
	private PocoExperience pocoExperience;
	private ComboOrbGUI comboOrbGui;

	private int currentOrb;
	
	private string almostWinWarningMessage = " almost win!";
	private bool hasAlmostWinWarningMessage;

	private int comboOrb;	
	private int highestComboOrb;
	
	/// <summary>
	/// Shown in order, one per AddCurrentOrb(int) call while there are no network connections; once
	/// all 20 are used a fixed fallback message is sent.
	/// </summary>
	private string[] pocoTips = new string[20];
	private int pocoTipsCount;

	public void Awake () {
		pocoTips[0] = "Fire win wood, wood win water and water win fire";
		pocoTips[1] = "Fire attack inflict panic attack which revert opponent input";
		pocoTips[2] = "Water attack inflict slow, which slow down opponent movement";
		pocoTips[3] = "Wood attack restrict opponent movement";
		pocoTips[4] = "All element consume green mana bar, use it wisely";
		pocoTips[5] = "You can always combo with water after an elemental attack";
		pocoTips[6] = "Please rate our game, it helps =)";
		pocoTips[7] = "Knock opponent drop to water/cliff give you 10% of opponent's total orbs";
		pocoTips[8] = "When you carry more orbs, your dash gauge will shorten";
		pocoTips[9] = "All elements have it's ultimate form when maxed";
		pocoTips[10] = "Max level in the game is Lv7, so upgrade element wisely";
		pocoTips[11] = "Element effect ( panic, slow, etc ) get maxed out after upgrade twice";
		pocoTips[12] = "Upgraded water has more sight view to help you snipe player";
		pocoTips[13] = "Water element spell will delay if distance is too far";
		pocoTips[14] = "When wood is maxed, you get a water ball shield whenever wood is on";
		pocoTips[15] = "When fire is maxed, you get a fire mine for second attack";
		pocoTips[16] = "When water is maxed, it will upgrade to three water balls";
		pocoTips[17] = "Still no one joining the game? A wall post on fan page might help =)";
		pocoTips[18] = "Interesting fact: We remove Chuck Norris for balancing issue";
		pocoTips[19] = "Interesting fact: There is no reference to Poco eventhough it call Poco Poco Cheerocco";
	}

	public IEnumerator Start () {
		if (highestOrb < currentOrb)
			highestOrb = currentOrb;

		dash = ownerObject.GetComponentInChildren<Dash>();
		pocoExperience = ownerObject.GetComponentInChildren<PocoExperience>();
		comboOrbGui = ComboOrbGUI.instance;
		
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameEnded" );

		// The welcome messages are sent only when Network.connections is empty.
		if( Network.connections.Length == 0 )	
		{
			yield return new WaitForSeconds(3);
			SendGameMessage( "Welcome to the world of Poco Poco Cheeroco" );
			
			yield return new WaitForSeconds(2);
			SendGameMessage( "Look for orb which indicate in radar as blue dot to get more tips" );
		}

	}
	
	public void SendGameMessage( string text )
	{
		GameMessageManager.instance.SendGameMessage( new GameMessageModel(gameObject, GameMessageType.Notification, text), SendingMessageMode.Self );
	}

	public void Update () {
		// The modifier is pushed only when the count changes, as its negation: 5 orbs gives -5.
		if( previousCurrentOrb != currentOrb )
		{
			dash.SetJetPackMaxFuelModifier( -currentOrb );
			previousCurrentOrb = currentOrb;
		}
	}

	public IEnumerator SendAlmostWinMessageToAllPlayer()
	{
		// ShowAlmostWinMessage stops this coroutine by name before restarting it, so at most one
		// pending warning is sent after the half-second delay.
		yield return new WaitForSeconds(0.5f);
		
		string playerName = PocoGame.GetPlayerName( transform.parent.gameObject );
		string warningMessage = playerName + almostWinWarningMessage;
		
		GameMessageManager.instance.SendGameMessage( new GameMessageModel(gameObject, GameMessageType.Notification, warningMessage), SendingMessageMode.Other );
		
	}
	
	//add orb count to player could be greater than 1 by teleport
	public void AddCurrentOrb()
	{
		// Unlike the counted overload, this adds no experience and sends no tips.
		++currentOrb;
		
		AddComboOrb( 1 );
		audio.Play();
		
		
		if( currentOrb > highestOrb )
			highestOrb = currentOrb;
		
		if(networkView.isMine)	
			ShowAlmostWinMessage();
	}
	
	public void AddCurrentOrb( int count )
	{
		if( networkView.isMine )
			pocoExperience.GainExperience( count );

		currentOrb += count;

		AddComboOrb( count );
		audio.Play();

		if( currentOrb > highestOrb )
			highestOrb = currentOrb;
		
		if(networkView.isMine)	
			ShowAlmostWinMessage();

		// Tips are only sent when there are no network connections.
		if( Network.connections.Length == 0 ) {
			if( pocoTipsCount < pocoTips.Length )
			{
				SendGameMessage( pocoTips[pocoTipsCount] );
				++pocoTipsCount;
			}
			
			else
				SendGameMessage( "Need more tips? Please like our fan page for more tips!" );
		}


	}
	
	public void ShowAlmostWinMessage()
	{
		// The warning flag clears only once the count drops below the threshold, so with 20
		// required, reaching 17 warns once, 18 and 19 stay silent, and a new warning needs a drop
		// to 16 or less first.
		if( hasAlmostWinWarningMessage )
		{
			if( currentOrb < GameManager.instance.GetOrbNumRequiredToWin() * almostWinPercentages )
				hasAlmostWinWarningMessage = false;
		}
		
		else
		{
			StopCoroutine("SendAlmostWinMessageToAllPlayer");
			if( currentOrb >= GameManager.instance.GetOrbNumRequiredToWin() * almostWinPercentages && currentOrb < GameManager.instance.GetOrbNumRequiredToWin() )
			{
				hasAlmostWinWarningMessage = true;
				StartCoroutine("SendAlmostWinMessageToAllPlayer");
			}
		}
			
	}
	
	public void AddComboOrb( int count )
	{
		comboOrb += count;
		
		if( networkView.isMine )
			comboOrbGui.StartCoroutine_Auto( comboOrbGui.ShowComboOrb( comboOrb ) );

		// Restarting by name makes the window slide: a combo ends comboOrbDuration seconds after
		// its last orb.
		StopCoroutine("RunComboTimer");
		StartCoroutine("RunComboTimer");
	}

	public int GetHighestComboOrb() {
		return highestComboOrb;
	}
	
	public IEnumerator RunComboTimer()
	{
		yield return new WaitForSeconds( comboOrbDuration );
		
		// A running combo only counts toward GetHighestComboOrb after its timer expires.
		if( highestComboOrb < comboOrb )
			highestComboOrb = comboOrb;
		
		comboOrb = 0;
		
		if( networkView.isMine )
			comboOrbGui.StartCoroutine_Auto( comboOrbGui.StopDisplayingCombo() );
	}
	
	public void OnGameEnded( Notification notification )
	{
		StopCoroutine("SendAlmostWinMessageToAllPlayer");
	}

	/// <summary>
	/// Remote calls go through the counted overload, including experience and tips.
	/// </summary>
	[RPC]
	public void CollectOrb( int count ) {
		AddCurrentOrb( count );
	}

	/// <summary>
	/// Overwrites without comparison, so this can lower highestOrb.
	/// </summary>
	public void SetHighestOrb(int param)
	{
		highestOrb = param;
	}

	public int GetHighestOrb ()
	{
		return highestOrb;
	}

	/// <summary>
	/// Plays no sound and leaves the combo and warning untouched; Update picks up the new count for
	/// the fuel modifier.
	/// </summary>
	public void SetCurrentOrb(int param)
	{
		currentOrb = param;

		if( currentOrb > highestOrb )
			highestOrb = currentOrb;
	}

	public int GetCurrentOrb()
	{
		return currentOrb;
	}

}
