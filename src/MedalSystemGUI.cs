/*
 * Shows an "Achievements" window listing quest status. Once ownerObject is set, Update collects
 * three quest objects under it by path and turns drawing on. Each OnGUI pass then lays out one
 * label per collected quest.
 */
using UnityEngine;
using System;

public class MedalSystemGUI : MonoBehaviour
{
    public GameObject ownerObject;
    private Rect medalSystemWindow;
    private UnityScript.Lang.Array sideQuestList;
    private bool isUpdating;
    private bool isOnGui;
    
    public MedalSystemGUI()
    {
        // isUpdating starts true so that collection runs once, on the first Update that has an
        // owner.
        sideQuestList=new UnityScript.Lang.Array();
        isUpdating=true;
    }
    
    public virtual void Start()
    {
        // Placed with the screen size of play; a constructor may not ask the screen.
        medalSystemWindow=new Rect((Screen.width-310),(Screen.height*0.35f),300,150);
    }
    
    public virtual void Update()
    {
        if((isUpdating&&ownerObject))
        {
            for(int i = 1; (i <= 3); i++)
            {
                // The paths are the owner's name followed by
                // "/MedalSystemComponent/QuestComponent1" through "QuestComponent3".
                sideQuestList.Push(GameObject.Find(ownerObject.name+"/MedalSystemComponent/QuestComponent"+i));
            }
            isUpdating=false;
            isOnGui=true;
        }
    }
    
    public virtual void OnGUI()
    {
        if(isOnGui)
        {
            // Window ID 11 is fixed, and the returned Rect is stored so the window's position
            // carries over between frames.
            medalSystemWindow=GUILayout.Window(11,medalSystemWindow,id=>DrawMedalSystemWindow(),"Achievements");
        }
    }
    
    public virtual void DrawMedalSystemWindow()
    {
        GUILayout.BeginVertical();
        int count = sideQuestList.length;
        for(int counter = 0; (counter < count); ++counter)
        {
            // Each collected object is expected to carry a Quest component, which supplies the
            // label text.
            GUILayout.Label(((GameObject)sideQuestList[counter]).GetComponent<Quest>().GetStatusInString());
        }
        GUILayout.EndVertical();
    }
}
