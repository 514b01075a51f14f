/*
 * Makes the camera follow the roller ball from a fixed offset and turn its yaw slowly toward the
 * side the ball is steering. Each frame it first eases the current yaw toward targetRotationY,
 * then moves to the ball, and only then picks a new target from the ball's goLeft and goRight
 * flags. A changed target therefore takes effect on the next frame.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    GameObject rollerBall; // 굴러다니는 주인공
    GameObject platformSpawner;
    RollerBallScript rollerBallScript;
    int cell_Size;
    float targetRotationY;

    void Start()
    {
        rollerBall = GameObject.Find("RollerBall");
        platformSpawner = GameObject.Find("PlatformSpawner");
        cell_Size = platformSpawner.GetComponent<PlatformSpawnerScript>().cell_Size;
        rollerBallScript = rollerBall.GetComponent<RollerBallScript>();
    }

    // Update is called once per frame
    void Update()
    {
        float curRotationY = transform.localEulerAngles.y;
        // Euler angles come back in the 0 to 360 range. Mapping values above 180 to negatives lets
        // a yaw of 350 compare as -10 against targets of -10, 0 or 10.
        if (curRotationY > 180)
        {
            curRotationY -= 360;
        }
        // The step is a fixed 0.05 degrees per frame and is not scaled by frame time.
        if (curRotationY > targetRotationY)
        {
            curRotationY -= 0.05f;
        }
        if (curRotationY < targetRotationY)
        {
            curRotationY += 0.05f;
        }
        transform.localEulerAngles = new Vector3(10, curRotationY, 0);

        // The x position matches the ball exactly; the camera sits 10 units above it and 20 units
        // behind it on z.
        transform.position = new Vector3(rollerBall.transform.position.x, rollerBall.transform.position.y + 10, rollerBall.transform.position.z - 20);

        // When both directions are held, the steering counts as none.
        if (rollerBallScript.goLeft && rollerBallScript.goRight)
        {
            targetRotationY = 0;
        }
        else
        {
            if (rollerBallScript.goLeft)
            {
                targetRotationY = -10;
            }
            if (rollerBallScript.goRight)
            {
                targetRotationY = 10;
            }
            if (!rollerBallScript.goLeft && !rollerBallScript.goRight)
            {
                targetRotationY = 0;
            }
        }
    }
}
