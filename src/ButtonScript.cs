/*
 * Tracks pointer hover through PointerEnter and PointerExit, and IsClicked reports true while the
 * left mouse button is held over it.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    bool isPointerOver;
    public void PointerEnter()
    {
        isPointerOver = true;
    }

    public void PointerExit()
    {
        isPointerOver = false;
    }
    public bool IsClicked()
    {
        if (Input.GetKey(KeyCode.Mouse0) && isPointerOver)
        {
            return true;
        }
        return false;
    }
}
