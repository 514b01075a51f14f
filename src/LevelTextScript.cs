/*
 * Keeps a TextMesh floating 2 units above the roller ball and pulses its alpha between about 0.6
 * and 0.9 on every frame.
 */
using UnityEngine;

public class LevelTextScript : MonoBehaviour
{
    GameObject rollerBall;
    bool getClear = true;
    TextMesh curText;

    void Start()
    {
        rollerBall = GameObject.Find("RollerBall");
        curText = GetComponent<TextMesh>();
    }

    void Switch()
    {

    }

    void SetPos()
    {
        Vector3 vec3 = rollerBall.transform.position;
        vec3.y += 2;
        transform.position = vec3;
    }

    void Twink()
    {
        Color txtColor = curText.color;
        // getClear flips only at the two bounds, so the alpha keeps its direction between them. It
        // rises at 0.5 per second until it reaches 0.9, then falls until it reaches 0.6.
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
        SetPos();
        Twink();
    }
}
