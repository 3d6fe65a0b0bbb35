/*
 * Shows an on-screen combo counter. One coroutine counts the shown number up by one per interval
 * to the requested count, and sets a rank word at 5, 10, 15 and 20. A second coroutine fades the
 * text out, then disables the component. Both coroutines share the current count, the fading flag
 * and the three colour alphas, and OnGUI draws from that state while the component is enabled.
 * Awake disables the component and publishes it through the static instance.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ComboOrbGUI : MonoBehaviour {
    public GUISkin comboOrbGuiSkin;
    public Color comboOrbTextColor = new Color(1, 0.9f, 0.8f, 1);
    public int comboOrbTextSize = 28;
    public Color comboOrbShadowColor = new Color(0.1176f, 0.1176f, 0.1176f, 1);
    public float comboOrbShadowOffset = 2;
    public Color comboWordTextColor = new Color(1, 0.9f, 0.8f, 1);
    public int comboWordTextSize = 28;
    public float numberIncreasingInterval = 0.025f;
    public float fadingDuration = 0.025f;
    /// <summary>
    /// currentComboOrb is where counting resumes; displayComboOrb is what OnGUI prints.
    /// </summary>
    private int currentComboOrb;
    private int displayComboOrb;
    private string comboDisplayWord;
    private bool isFadingOut;
    /// <summary>
    /// Set in Awake, so a later Awake on another object replaces it.
    /// </summary>
    public static ComboOrbGUI instance;

    public virtual void Awake() {
        enabled = false;
        currentComboOrb = 0;
        displayComboOrb = 0;
        isFadingOut = false;

        instance = this;
    }

    public virtual IEnumerator ShowComboOrb(int comboOrbCount) {
        // A count of 0 or 1 does nothing, so a single orb never shows a combo.
        if (comboOrbCount > 1) {
            enabled = true;
            // A new chain during a fade counts up from zero again, not from the count that is
            // fading out, and ends the fade.
            if (isFadingOut) {
                comboDisplayWord = string.Empty;
                currentComboOrb = 0;
                isFadingOut = false;
            }
            displayComboOrb = currentComboOrb;
            comboOrbTextColor.a = 1;
            comboOrbShadowColor.a = 1;
            comboWordTextColor.a = 1;

            // Counting resumes from the last count reached: going from 3 to 7 takes four steps and
            // passes 5, which sets "Good". The word then stays until a fade or a reset clears it.
            while (currentComboOrb < comboOrbCount) {
                currentComboOrb += 1;

                displayComboOrb = currentComboOrb;
                switch (currentComboOrb) {
                    case 5:
                        comboDisplayWord = "Good";
                        break;
                    case 10:
                        comboDisplayWord = "Excellent";
                        break;
                    case 15:
                        comboDisplayWord = "Awesome";
                        break;
                    case 20:
                        comboDisplayWord = "Unstoppable";
                        break;
                }

                yield return new WaitForSeconds(numberIncreasingInterval);
            }
        }
    }

    public virtual IEnumerator StopDisplayingCombo() {
        isFadingOut = true;
        currentComboOrb = 0;
        // Alpha starts at 0.9 so the loop can notice a new chain. ShowComboOrb sets alpha back to
        // 1, which ends this loop on its next pass and leaves the display shown.
        comboOrbTextColor.a = 0.9f;
        comboOrbShadowColor.a = 0.9f;
        comboWordTextColor.a = 0.9f;

        // From 0.9 in steps of 0.1, about nine waits pass before alpha reaches zero. Then the
        // number and word are cleared and the component is disabled.
        while (comboOrbTextColor.a > 0) {
            if (comboOrbTextColor.a == 1)
                yield break;

            comboOrbTextColor.a -= 0.1f;
            comboOrbShadowColor.a -= 0.1f;
            comboWordTextColor.a -= 0.1f;

            yield return new WaitForSeconds(fadingDuration);
        }

        displayComboOrb = 0;
        comboDisplayWord = string.Empty;
        isFadingOut = false;
        enabled = false;
    }

    public virtual void OnGUI() {
        // Nested group offsets add up, so the number group starts at x = Screen.width - 450, y 90.
        // The "combo" label starts at x = Screen.width - 330, y 120, and the word at y 170.
        GUI.BeginGroup(new Rect(Screen.width - 330, 90, Screen.width, Screen.height));
        {
            GUI.BeginGroup(new Rect(-120, 0, Screen.width, Screen.height));
            {
                GUISystemJS.ShowLabel(Screen.width, Screen.height, displayComboOrb.ToString(), comboOrbTextSize, 300, comboOrbGuiSkin.font, TextAnchor.UpperRight, comboOrbTextColor, comboOrbShadowColor, comboOrbShadowOffset);
            }
            GUI.EndGroup();

            GUI.BeginGroup(new Rect(0, 30, Screen.width, Screen.height));
            {
                // Half the number's size, truncated by the cast: 28 gives 14.
                GUISystemJS.ShowLabel(Screen.width, Screen.height, "combo", (int) (comboOrbTextSize*0.5f), 300, comboOrbGuiSkin.font, TextAnchor.UpperRight, comboOrbTextColor, comboOrbShadowColor, comboOrbShadowOffset);
            }
            GUI.EndGroup();

            GUI.BeginGroup(new Rect(0, 80, Screen.width, Screen.height));
            {
                GUISystemJS.ShowLabel(Screen.width, Screen.height, comboDisplayWord, comboWordTextSize, 300, comboOrbGuiSkin.font, TextAnchor.UpperRight, comboWordTextColor, comboOrbShadowColor, comboOrbShadowOffset);
            }
            GUI.EndGroup();
        }
        GUI.EndGroup();
    }

    public virtual void Main() {}
}
