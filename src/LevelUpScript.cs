/*
 * Shows a pulsing TextMesh for four seconds whenever another component sets activeTrigger. Update
 * consumes the trigger, resets the alpha to 0 and records the start time. While the text is
 * active, Twink animates the alpha. Setting the trigger again restarts the four-second window.
 */
using UnityEngine;

public class LevelUpScript : MonoBehaviour
{
    public bool activeTrigger;
    bool active = false;

    float startActiveTime = -100;
    GameObject rollerBall;
    TextMesh curText;
    bool getClear = false;

    void Start()
    {
        rollerBall = GameObject.Find("RollerBall");
        curText = GetComponent<TextMesh>();
    }



    void Twink()
    {
        Color txtColor = curText.color;
        // After activation the alpha starts at 0. The first call therefore sees a value at or
        // below 0.6, sets getClear, and fades the text in before it starts pulsing.
        if (txtColor.a >= 0.9)
        {
            getClear = false;
        }
        if (txtColor.a <= 0.6)
        {
            getClear = true;
        }
        if (getClear)
        {
            txtColor.a += 0.5f * Time.deltaTime;
        }
        else
        {
            txtColor.a -= 0.5f * Time.deltaTime;
        }
        curText.color = txtColor;
    }

    // Update is called once per frame
    void Update()
    {
        if (activeTrigger)
        {
            active = true;
            startActiveTime = Time.time;
            // Clearing the flag here makes one set of activeTrigger count as a single activation.
            activeTrigger = false;
            Color txtColor = curText.color;
            txtColor.a = 0;
            curText.color = txtColor;
        }
        if (active)
        {
            Twink();
            // Once the time is up, Twink stops and the text keeps whatever alpha it last had.
            if (Time.time > startActiveTime + 4f)
            {
                active = false;
            }
        }
    }
}
