/*
 * Shows a message box and types its text in one character at a time, playing the box's AudioSource
 * per character; each new message restarts typing from empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxSady : MonoBehaviour {
    public GameObject messageBox;
    public Text messageBoxText;
    public string message;
    public float characterDelay = 0.1f;

    public void InteractEvent() {
        messageBox.SetActive(true);
        // Stops any typing already running, so two loops never append to the same text.
        StopAllCoroutines();
        StartCoroutine(TypeMessage());
    }

    IEnumerator TypeMessage() {
        messageBoxText.text = string.Empty;
        foreach (char c in message) {
            // The wait comes before each character, so ten characters at 0.1 take about one
            // second.
            yield return new WaitForSeconds(characterDelay);
            messageBoxText.text += c;
            if (messageBox.GetComponent<AudioSource>() != null) {
                messageBox.GetComponent<AudioSource>().Play();
            }
        }
    }


    public void UpdateMessage(string msg) {

        message = msg;
        StopAllCoroutines();
        messageBox.SetActive(false);

        InteractEvent();
    }
    public void UpdateMessage(string msg, float speed) {

        message = msg;
        // Speed is the per-character delay, so larger values type more slowly.
        characterDelay = speed;
        StopAllCoroutines();
        messageBox.SetActive(false);
        InteractEvent();
    }
}
