/*
 * Shows three kinds of in-game text that arrive through NotificationCenter: a draggable, scrolling
 * log window, a stack of timed notices and centred warnings. Start registers the component under
 * three names that match its public Received handlers. Each handler turns the notification's data
 * into a string and appends it to its own ArrayList; the notice and warning handlers also play a
 * clip on the required AudioSource. Every OnGUI pass redraws each enabled list, and the models'
 * UpdateData results decide when notices and warnings are dropped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class GameMessageViewer : MonoBehaviour
{
  public GUISkin normalGuiSkin;
  public GUISkin notificationGuiSkin;
  public GUISkin warningGuiSkin;
  
  public bool showNormalMessage = true;
  public bool showNotificationMessage = true;
  public bool showWarningMessage = true;
  
  /// <summary>
  /// Once the log holds more lines than this, its oldest line is removed.
  /// </summary>
  public int maxNormalMessages = 50;
  /// <summary>
  /// Going over this count does not remove a notice at once; it starts the oldest one fading.
  /// </summary>
  public int maxNotificationMessages = 5;
  
  public float notificationMessageTextHeight = 20;
  public int notificationMessageTextSize = 40;
  public float notificationMessageTextAlpha = 1f;
  public float notificationMessageTextWidth = 300;
  public float notificationMessageDisplayDuration = 5;
  public float notificationMessageFadingDuration = 1;
    
  public int warningMessageTextSize = 40;
  public Color warningMessageTextColor = new Color(1, 0.196f, 0, 1);
  public Color warningMessageShadowColor = new Color(0.1176f, 0.1176f, 0.1176f, 1);
  public float warningMessageShadowOffset = 2;
  public float warningMessageDisplayDuration = 1.5f;
  public float warningMessageFadingDuration = 1;

  /// <summary>
  /// Places the log at the right edge, 310 pixels in, using the screen size at Start.
  /// </summary>
  private Rect normalMessageWindow;
  private ArrayList normalMessageList = new ArrayList();
  private Vector2 normalMessageScrollPosition = new Vector2();

  /// <summary>
  /// Holds the notices oldest first; each new notice's messageIndex is one more than the last
  /// entry's.
  /// </summary>
  private ArrayList notificationMessageList = new ArrayList();

  private ArrayList warningMessageList = new ArrayList();

  public AudioClip warningClip;
  public AudioClip notificationClip;

  void Start()
  {
    normalMessageWindow = new Rect(Screen.width - 310, Screen.height * 0.5f, 300, 150);
    NotificationCenter.DefaultCenter().AddObserver(this, "ReceivedNormalMessage");
    NotificationCenter.DefaultCenter().AddObserver(this, "ReceivedNotificationMessage");
    NotificationCenter.DefaultCenter().AddObserver(this, "ReceivedWarningMessage");
  }

  void OnGUI() 
  {
    // GUILayout.Window returns the rect after any drag, so storing it keeps the window where the
    // player left it; the fixed ID 10 identifies it from frame to frame.
    if (showNormalMessage)
      normalMessageWindow = GUILayout.Window(10, normalMessageWindow, DrawNormalMessageWindow, "Log"); 

    if (showNotificationMessage)
      DrawNotificationMessageGUI();

    if (showWarningMessage)
      DrawWarningMessageGUI();
  }

  void DrawNormalMessageWindow(int windowID)
  {
    normalMessageScrollPosition = GUILayout.BeginScrollView(normalMessageScrollPosition);
    int i = 0;
    int normalMessageCount = normalMessageList.Count;
    for (; i < normalMessageCount; ++i)
      GUILayout.Label(normalMessageList[i].ToString());
    GUILayout.EndScrollView();
    // With no rect passed, the whole window area acts as a drag handle.
    GUI.DragWindow();
  }

  public void ReceivedNormalMessage(Notification notification)
  {
    string normalMessage = notification.data.ToString();
    normalMessageList.Add(normalMessage);

    // Only one line is removed per message, so the list can stay longer than the limit if the
    // limit is lowered at run time.
    if (normalMessageList.Count > maxNormalMessages)
      normalMessageList.RemoveAt(0);

    // A y far past the content height scrolls the view to its bottom, so the newest line shows on
    // the next draw.
    normalMessageScrollPosition.y = 1000000;
  }

  void DrawNotificationMessageGUI()
  {
    if (notificationMessageList.Count > 0)
    {
      GUI.skin = notificationGuiSkin;
      GUI.BeginGroup(new Rect(10, 150, Screen.width, Screen.height));
      // Taken before the loop so the check below can tell whether the oldest entry has already
      // been removed during this pass.
      NotificationMessageModel firstData = (NotificationMessageModel)notificationMessageList[0];
      for (int i = 0; i < notificationMessageList.Count; )
      {
        NotificationMessageModel data = (NotificationMessageModel)notificationMessageList[i];
        // Only the alpha of GUI.color changes, set from each entry's textAlpha, and it stays set
        // after the loop.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, data.textAlpha);
        // While the oldest notice fades, every later notice is told to move up one slot, taking
        // the index of the one above it; once the oldest is removed they stay where they are.
        if (firstData.GetIsFading() && notificationMessageList[0] == firstData && (i + 1) < notificationMessageList.Count)
        {
          NotificationMessageModel nextData = (NotificationMessageModel)notificationMessageList[i + 1];
          nextData.messageIndex = i;
          nextData.StartMoving();
        }

        // When UpdateData returns false the entry is removed and i is not advanced, because the
        // next entry has shifted into slot i.
        if (data.UpdateData())
        {
          GUI.Label(new Rect(0, data.GetHeightOffset(), notificationMessageTextWidth, Screen.height), data.messageText);
          i++;
        }
        else
          notificationMessageList.RemoveAt(i);
      }
      GUI.EndGroup();
    }
  }

  public void ReceivedNotificationMessage(Notification notification)
  {
    // Setting a new clip on the one AudioSource cuts off any clip that is still playing.
    audio.clip = notificationClip;
    audio.Play();

    int messageIndex;
    if (notificationMessageList.Count > 0)
      messageIndex = ((NotificationMessageModel)notificationMessageList[notificationMessageList.Count - 1]).messageIndex + 1;
    else
      messageIndex = 0;
    string notificationMessage = notification.data.ToString();
    notificationMessageList.Add(new NotificationMessageModel(messageIndex, notificationMessage,
                                                             notificationMessageTextSize, notificationMessageTextAlpha,
                                                             notificationMessageDisplayDuration,
                                                             notificationMessageFadingDuration));

    // With the default limit of 5, a sixth notice starts the oldest one fading; it leaves the list
    // only when its UpdateData returns false.
    if (notificationMessageList.Count > maxNotificationMessages)
      ((NotificationMessageModel)notificationMessageList[0]).StartFading();
  }

  void DrawWarningMessageGUI()
  {
    GUI.skin = warningGuiSkin;
    // The group starts 50 pixels below the middle of the screen.
    GUI.BeginGroup(new Rect(0, Screen.height * 0.5f + 50, Screen.width, Screen.height));
    for (int i = 0; i < warningMessageList.Count; )
    {
      WarningMessageModel data = (WarningMessageModel)warningMessageList[i];
      GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, data.textAlpha);
      // As with notices, a false result removes the warning without advancing i, so no entry is
      // skipped.
      if (data.UpdateData())
      {
        GUISystemJS.ShowLabel(Screen.width, Screen.height, data.messageText, warningMessageTextSize, Screen.width,
                              warningGuiSkin.font, TextAnchor.MiddleCenter, warningMessageTextColor, warningMessageShadowColor, warningMessageShadowOffset);
        i++;
      }
      else
        warningMessageList.RemoveAt(i);
    }
    GUI.EndGroup();
  }

  public void ReceivedWarningMessage(Notification notification)
  {
    audio.clip = warningClip;
    audio.Play();

    string warningMessage = notification.data.ToString();
    // The starting alpha comes from the alpha of the warning text colour.
    warningMessageList.Add(new WarningMessageModel(warningMessage, 
                                                   warningMessageTextSize, warningMessageTextColor.a,
                                                   warningMessageDisplayDuration, warningMessageFadingDuration));
  }
}
