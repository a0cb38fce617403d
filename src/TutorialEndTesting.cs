/*
 * Shows the data field of JSON stored in PlayerPrefs as talk text.
 */
using SimpleJSON;
using TMPro;
using UnityEngine;

public class TutorialEndTesting : MonoBehaviour
{
    public TextMeshProUGUI talk;
    void Start()
    {
        talk.text = (string) JSON.Parse(PlayerPrefs.GetString("AB_TUTORIAL_END_NPC_TALK"))["data"];
    }
}
