/*
 * Drives the player ball with physics. onGround counts the colliders the ball is touching, updated
 * by collision enter and exit, and each hit plays a sound whose volume follows the impact speed.
 * On each FixedUpdate the script turns the skybox and clamps the velocity. It then adds extra
 * downward force and reads steering from the A and D keys or the on-screen buttons. It pushes the
 * ball forward while it steers and brakes it otherwise. It also exposes goLeft and goRight, which
 * CameraScript reads.
 */
using UnityEngine;

public class RollerBallScript : MonoBehaviour
{
    Rigidbody myRigidbody;
    BoxCollider JumpTrigger;

    ButtonScript leftButtonScript;
    ButtonScript rightButtonScript;
    GameObject platformSpawner;

    AudioSource audioSource;
    int cell_Size;
    int onGround = 0;
    float speedLimit = 50;
    public float lastTimeActive;
    public bool goLeft;
    public bool goRight;
    void OnCollisionEnter(Collision collision)
    {
        // The volume rises with impact speed. A relative speed of 15 gives 0 and a speed of 50
        // gives 0.7; AudioSource keeps the volume within 0 to 1.
        audioSource.volume = collision.relativeVelocity.magnitude / 50 - 0.3f;
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        // A counter instead of a bool means that leaving one of two touched colliders still leaves
        // the ball grounded.
        onGround++;

    }

    void OnCollisionExit()
    {
        onGround--;
    }
    void Start()
    {
        leftButtonScript = GameObject.Find("LeftButton").GetComponent<ButtonScript>();
        rightButtonScript = GameObject.Find("RightButton").GetComponent<ButtonScript>();
        platformSpawner = GameObject.Find("PlatformSpawner");

        myRigidbody = transform.GetComponent<Rigidbody>();
        JumpTrigger = transform.GetComponent<BoxCollider>();

        myRigidbody.AddForce(0, 0, 10);
        cell_Size = platformSpawner.GetComponent<PlatformSpawnerScript>().cell_Size;
        audioSource = GetComponent<AudioSource>();
        lastTimeActive = Time.time;
    }

    /// <summary>
    /// Limits z to between -5 and speedLimit, x to ±50 and y to ±30. Because this runs before the
    /// forces of this step, the limits are applied one step behind those forces.
    /// </summary>
    void SpeedLimit()
    {

        if (myRigidbody.velocity.z > speedLimit)
        {
            myRigidbody.velocity = new Vector3(myRigidbody.velocity.x, myRigidbody.velocity.y, speedLimit);

        }

        if (myRigidbody.velocity.z < -5)
        {
            myRigidbody.velocity = new Vector3(myRigidbody.velocity.x, myRigidbody.velocity.y, -5);
        }
        

        if (myRigidbody.velocity.x > 50)
        {
            myRigidbody.velocity = new Vector3(50, myRigidbody.velocity.y, myRigidbody.velocity.z);
        }
        if (myRigidbody.velocity.x < -50)
        {
            myRigidbody.velocity = new Vector3(-50, myRigidbody.velocity.y, myRigidbody.velocity.z);
        }

        if (myRigidbody.velocity.y > 30)
        {
            myRigidbody.velocity = new Vector3(myRigidbody.velocity.x, 30, myRigidbody.velocity.z);
        }
        if (myRigidbody.velocity.y < -30)
        {
            myRigidbody.velocity = new Vector3(myRigidbody.velocity.x, -30, myRigidbody.velocity.z);
        }
    }

    void Brake()
    {
        // Above 40 the brake pushes back with 5, and between 30 and 40 it pushes back with 1.
        // Exactly 40 gets no force.
        if (myRigidbody.velocity.z > 40)
        {
            myRigidbody.AddForce(0, 0, -5);
        }

		if (myRigidbody.velocity.z < 40)
        {
            if (myRigidbody.velocity.z > 30)
            {
                myRigidbody.AddForce(0, 0, -1);
            }
        }
    }

    void Gravity()
    {
        myRigidbody.AddForce(0, -10, 0);
    }
    void GoFront()
    {
        myRigidbody.AddForce(0, 0, 20);
        myRigidbody.AddTorque(1, 0, 0);
    }

    void GoLeft()
    {
        // Any speed to the right above 10 is cut to 10 before the push, so turning left takes
        // effect quickly; GoRight mirrors this.
        if (myRigidbody.velocity.x > 10)
        {
            myRigidbody.velocity = new Vector3(10, myRigidbody.velocity.y, myRigidbody.velocity.z);
        }
        myRigidbody.AddForce(-25, 0, 0);
        myRigidbody.AddTorque(0, 0, 1);
    }

    void GoRight()
    {
        if (myRigidbody.velocity.x < -10)
        {
            myRigidbody.velocity = new Vector3(-10, myRigidbody.velocity.y, myRigidbody.velocity.z);
        }
        myRigidbody.AddForce(25, 0, 0);
        myRigidbody.AddTorque(0, 0, -1);
    }

    void FixedUpdate()
    {
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * 0.5f);
        SpeedLimit();

        Gravity();
        bool go = false;

        // Both directions can be active in the same step. Their x forces then cancel, and both
        // flags are set.
        if (Input.GetKey(KeyCode.A) || leftButtonScript.IsClicked())
        {
            goLeft = true;
            GoLeft();
            go = true;
            lastTimeActive = Time.time;
        }
        else
        {
            goLeft = false;
        }

        if (Input.GetKey(KeyCode.D) || rightButtonScript.IsClicked())
        {
            goRight = true;
            GoRight();
            go = true;
            lastTimeActive = Time.time;
        }
        else
        {
            goRight = false;
        }

        if (go)
        {
            GoFront();
        }
		else
		{
            Brake();
		}

        // While the ball steers and touches anything, it also gets an upward push of 2000 on every
        // physics step.
        if (go && onGround > 0)
        {
            myRigidbody.AddForce(0, 2000, 0);
        }
    }
}
