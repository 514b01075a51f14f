/*
 * Animates a UI element toward one of several preset states. Each entry of condition holds an
 * anchored x and y position and an alpha in z, and targetCondition selects the entry. Start snaps
 * the element to the selected state. After that, Update moves the element at most speed units per
 * frame on each axis, and fades every child Text and Image by at most speed/100 per frame. Another
 * component can change targetCondition, call Teleport to jump at once, or poll checkFinish.
 * targetCondition must always be a valid index into condition.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveableUIComponentScript : MonoBehaviour
{
    public Vector3[] condition; // x, y: anchored position, z: alpha
    public int targetCondition;
    RectTransform myRectTransform;
    Text[] texts;
    Image[] images;
    public float speed = 10f;

    public bool checkFinish()
    {
        bool finished = true;
        // Only the position is compared, within 0.1 on each axis, so this can return true while an
        // alpha fade is still running.
        if (Mathf.Abs(myRectTransform.anchoredPosition.x - condition[targetCondition].x) > 0.1)
        {
            finished = false;
        }
        if (Mathf.Abs(myRectTransform.anchoredPosition.y - condition[targetCondition].y) > 0.1)
        {
            finished = false;
        }
        return finished;
    }

    public void Teleport()
    {
        // Sets both the position and the alpha at once, skipping the animation that Move performs.
        myRectTransform.anchoredPosition = new Vector2(condition[targetCondition].x, condition[targetCondition].y);
        foreach (Text text in texts)
        {
            Color txtColor = text.color;
            txtColor.a = condition[targetCondition].z;
            text.color = txtColor;
        }
        foreach (Image image in images)
        {
            Color imgColor = image.color;
            imgColor.a = condition[targetCondition].z;
            image.color = imgColor;
        }
    }

    void Move()
    {
        // Each Min caps the step so the element lands exactly on the target. For example, with
        // speed 10, x at 0 and a target of 25, x goes to 10, then 20, then 25.
        Vector2 curPosition = myRectTransform.anchoredPosition;
        if (myRectTransform.anchoredPosition.x < condition[targetCondition].x)
        {
            curPosition.x += Mathf.Min(speed, condition[targetCondition].x - myRectTransform.anchoredPosition.x);
        }
        if (myRectTransform.anchoredPosition.x > condition[targetCondition].x)
        {
            curPosition.x -= Mathf.Min(speed, myRectTransform.anchoredPosition.x - condition[targetCondition].x);
        }
        if (myRectTransform.anchoredPosition.y < condition[targetCondition].y)
        {
            curPosition.y += Mathf.Min(speed, condition[targetCondition].y - myRectTransform.anchoredPosition.y);
        }
        if (myRectTransform.anchoredPosition.y > condition[targetCondition].y)
        {
            curPosition.y -= Mathf.Min(speed, myRectTransform.anchoredPosition.y - condition[targetCondition].y);
        }
        myRectTransform.anchoredPosition = curPosition;

        foreach (Text text in texts)
        {
            Color txtColor = text.color;
            // With the default speed of 10, the alpha moves at most 0.1 per frame. Steps are per
            // frame, not per second.
            if (text.color.a > condition[targetCondition].z)
            {
                txtColor.a -= Mathf.Min(speed / 100f, text.color.a - condition[targetCondition].z);
            }
            if (text.color.a < condition[targetCondition].z)
            {
                txtColor.a += Mathf.Min(speed / 100f, condition[targetCondition].z - text.color.a);
            }
            text.color = txtColor;
        }
        foreach (Image image in images)
        {
            Color imgColor = image.color;
            if (image.color.a > condition[targetCondition].z)
            {
                imgColor.a -= Mathf.Min(speed / 100f, image.color.a - condition[targetCondition].z);
            }
            if (image.color.a < condition[targetCondition].z)
            {
                imgColor.a += Mathf.Min(speed / 100f, condition[targetCondition].z - image.color.a);
            }
            image.color = imgColor;
        }
    }

    void Start()
    {
        myRectTransform = GetComponent<RectTransform>();
        // The Text and Image components are gathered once, including any on this object itself, so
        // components added later are not faded.
        texts = GetComponentsInChildren<Text>();
        images = GetComponentsInChildren<Image>();
        // Snapping here means the element starts in its target state instead of animating in from
        // its layout position.
        Teleport();
    }

    void Update()
    {
        Move();
    }
}
