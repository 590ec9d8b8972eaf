/*
 * Shows a creature's line over its head: Speak and SpeakShort set the text and restart the
 * countdown with the long or short time, and Update hides the object once it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The line a creature says, shown over its head for a while.
/// </summary>
public class OverheadChat : MonoBehaviour
{
    public Text TextRef;
    public float SpeakTime = 3f;
    public float SpeakShortTime = 1.5f;

    private float Timer;

    public void Speak(string message)
    {
        Show(message, SpeakTime);
    }

    public void SpeakShort(string message)
    {
        Show(message, SpeakShortTime);
    }

    private void Show(string message, float time)
    {
        TextRef.text = message;
        // A new line replaces any shown one and gets its full time.
        Timer = time;
        gameObject.SetActive(true);
    }

    void Update()
    {
        Timer -= Time.deltaTime;
        if (Timer <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
