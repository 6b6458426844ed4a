/*
 * A typewriter puzzle: UI buttons pass a key name to ButtonOnTypewritterPressed, which starts
 * HandleKeypress to play a key animation, edit DisplayText, and check it against a target phrase.
 * Update copies DisplayText into the TMP text every frame, so any change appears on the next
 * frame. CoroutineBusy lets only one keypress run at a time. It is cleared when HandleKeypress
 * ends, unless the phrase matches. On a match, CorrectText flashes the text, sets a flag on the
 * shared Singleton, and swaps the red light for the green one, and input stays blocked from then
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class TypewriterScript : MonoBehaviour
{
    /// <summary>
    /// Driven through the integer parameter "LetterToNumber": 1 to 26 are the letters in keyboard
    /// row order (Q=1 to M=26), 27 is Backspace, 28 is Space, and 0 returns the animator to rest
    /// after 0.15 seconds.
    /// </summary>
    public Animator Anim;
    public TMP_Text DisplayTextUI;
    /// <summary>
    /// "_" is a placeholder meaning no text has been typed; it is never counted as a character, and
    /// real text is capped at 15 characters.
    /// </summary>
    public string DisplayText;
    /// <summary>
    /// Set when a keypress coroutine starts. HandleKeypress clears it only on a non-matching
    /// result.
    /// </summary>
    public bool CoroutineBusy;
    /// <summary>
    /// Only CorrectText toggles these, hiding RedLight and showing GreenLight.
    /// </summary>
    public GameObject GreenLight, RedLight;

    void Start()
    {
        // An empty string set in the Inspector becomes the placeholder, so the display never
        // starts blank.
        if (DisplayText.Length == 0)
        {
            DisplayText = "_";
        }
    }
    void Update()
    {
        // Written every frame rather than on change, so DisplayText can be edited anywhere and
        // still show up.
        DisplayTextUI.text = DisplayText;
    }

    public void ButtonOnTypewritterPressed(string Key)
    {
        // Presses that arrive while a keypress is still animating are dropped, not queued, so
        // typing faster than 0.15 seconds per key loses keys.
        if (!CoroutineBusy)
        {
            CoroutineBusy = true;
            StartCoroutine(HandleKeypress(Key));
        }
    }


    IEnumerator HandleKeypress(string keyParsed)
    {
        // The placeholder is removed before the length check so it does not count toward the
        // 15-character cap; for example, "_" followed by Q gives "Q", not "_Q".
        if (DisplayText == "_")
        {
            DisplayText = "";
        }
        
        // Below 15 characters any listed key is accepted; at 14 characters, one more letter brings
        // the text to 15, after which only Backspace is handled.
        if (DisplayText.Length < 15)
        {
            // A key name that matches no case changes nothing and plays no animation. The check
            // below still restores the placeholder if the text is empty, and the busy flag is
            // released.
            switch (keyParsed)
            {
                case "Q":
                    // Each letter case follows the same steps: set the key's animation number,
                    // append the letter, hold for 0.15 seconds, then reset the parameter to 0.
                    Anim.SetInteger("LetterToNumber", 1);
                    DisplayText += "Q";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "W":
                    Anim.SetInteger("LetterToNumber", 2);
                    DisplayText += "W";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "E":
                    Anim.SetInteger("LetterToNumber", 3);
                    DisplayText += "E";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "R":
                    Anim.SetInteger("LetterToNumber", 4);
                    DisplayText += "R";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "T":
                    Anim.SetInteger("LetterToNumber", 5);
                    DisplayText += "T";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "Y":
                    Anim.SetInteger("LetterToNumber", 6);
                    DisplayText += "Y";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "U":
                    Anim.SetInteger("LetterToNumber", 7);
                    DisplayText += "U";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "I":
                    Anim.SetInteger("LetterToNumber", 8);
                    DisplayText += "I";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "O":
                    Anim.SetInteger("LetterToNumber", 9);
                    DisplayText += "O";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "P":
                    Anim.SetInteger("LetterToNumber", 10);
                    DisplayText += "P";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "A":
                    Anim.SetInteger("LetterToNumber", 11);
                    DisplayText += "A";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "S":
                    Anim.SetInteger("LetterToNumber", 12);
                    DisplayText += "S";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "D":
                    Anim.SetInteger("LetterToNumber", 13);
                    DisplayText += "D";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "F":
                    Anim.SetInteger("LetterToNumber", 14);
                    DisplayText += "F";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "G":
                    Anim.SetInteger("LetterToNumber", 15);
                    DisplayText += "G";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "H":
                    Anim.SetInteger("LetterToNumber", 16);
                    DisplayText += "H";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "J":
                    Anim.SetInteger("LetterToNumber", 17);
                    DisplayText += "J";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "K":
                    Anim.SetInteger("LetterToNumber", 18);
                    DisplayText += "K";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "L":
                    Anim.SetInteger("LetterToNumber", 19);
                    DisplayText += "L";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "Z":
                    Anim.SetInteger("LetterToNumber", 20);
                    DisplayText += "Z";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "X":
                    Anim.SetInteger("LetterToNumber", 21);
                    DisplayText += "X";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "C":
                    Anim.SetInteger("LetterToNumber", 22);
                    DisplayText += "C";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "V":
                    Anim.SetInteger("LetterToNumber", 23);
                    DisplayText += "V";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "B":
                    Anim.SetInteger("LetterToNumber", 24);
                    DisplayText += "B";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "N":
                    Anim.SetInteger("LetterToNumber", 25);
                    DisplayText += "N";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "M":
                    Anim.SetInteger("LetterToNumber", 26);
                    DisplayText += "M";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "Backspace":
                    Anim.SetInteger("LetterToNumber", 27);
                    // The placeholder was already removed above, so Backspace on an empty display
                    // sees "" here. The guard stops Substring from being called with length -1.
                    if (DisplayText.Length > 0)
                    {
                        DisplayText = DisplayText.Substring(0, DisplayText.Length - 1);
                    }
                    // Deleting the last character, for example "A" becoming "", brings back the
                    // placeholder straight away.
                    if (DisplayText.Length == 0)
                    {
                        DisplayText = "_";
                    }
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
                case "Space":
                    Anim.SetInteger("LetterToNumber", 28);
                    DisplayText += " ";
                    yield return new WaitForSeconds(0.15f);
                    Anim.SetInteger("LetterToNumber", 0);
                    break;
            }
        }
        else if (DisplayText.Length == 15)
        {
            if(keyParsed == "Backspace")
            {
                Anim.SetInteger("LetterToNumber", 27);
                DisplayText = DisplayText.Substring(0, DisplayText.Length - 1);
                yield return new WaitForSeconds(0.15f);
                Anim.SetInteger("LetterToNumber", 0);
            }
        }

        // Covers paths that leave the text empty without the Backspace branch restoring it, such
        // as an unrecognised key pressed on an empty display.
        if (DisplayText.Length == 0)
        {
            DisplayText = "_";
        }

        // Only uppercase letters and spaces can be typed, so an exact comparison is enough. The
        // phrase is accepted with or without spaces.
        if (DisplayText == "I AM FREE" || DisplayText == "IAMFREE")
        {
            // CoroutineBusy is deliberately left true here, so the typewriter accepts no further
            // input once it is solved.
            StartCoroutine(CorrectText());
        }
        else
        {
            CoroutineBusy = false;
        }

        // Only reached after the busy flag is released or CorrectText has been started;
        // CorrectText runs on its own and is not awaited.
        yield return null;
    }

    IEnumerator CorrectText()
    {
        // The text alternates green and black at 0.5-second steps, ending on green after 2.5
        // seconds, before the result is applied.
        DisplayTextUI.color = Color.green;
        yield return new WaitForSeconds(0.5f);
        DisplayTextUI.color = Color.black;
        yield return new WaitForSeconds(0.5f);
        DisplayTextUI.color = Color.green;
        yield return new WaitForSeconds(0.5f);
        DisplayTextUI.color = Color.black;
        yield return new WaitForSeconds(0.5f);
        DisplayTextUI.color = Color.green;
        yield return new WaitForSeconds(0.5f);

        // Applied only after the flash finishes, so the shared flag is set 2.5 seconds after the
        // phrase is matched.
        Singleton.instance.Light3Activated = true;

        // The lights are swapped last. Both references must be assigned in the Inspector, or this
        // step fails after the flag has already been set.
        RedLight.gameObject.SetActive(false);
        GreenLight.gameObject.SetActive(true);

        yield return null;
    }
}
