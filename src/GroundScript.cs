using UnityEngine;

public class GroundScript : MonoBehaviour
{
    GameObject rollerBall;
    // Start is called before the first frame update
    void Start()
    {
        rollerBall = GameObject.Find("RollerBall");
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 vec3 = rollerBall.transform.position;
        // Follows the ball horizontally but stays at height 0.
        transform.position = new Vector3(vec3.x, 0, vec3.z);
    }
}
