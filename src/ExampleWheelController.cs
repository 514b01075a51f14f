/*
 * Spins a wheel rigidbody with the arrow keys and passes its spin rate to a motion-vector material
 * as a clamped float.
 */
using UnityEngine;
// A script to control the example wheel
public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;
    private Rigidbody m_Rigidbody;

    static class Uniforms
	{
		/// <summary>
		/// The property ID is looked up once and reused by SetFloat on every frame.
		/// </summary>
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

    // Find the components
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // This raises the angular-velocity cap to 100, which matches the divisor used for
        // motionAmount below.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    // Every tick...
    void Update()
    {
        // Check if the player's requesting acceleration or deceleration
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Torque is applied about the wheel's local x axis. ForceMode.Acceleration ignores the
            // body's mass.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // For example, an x angular velocity of -40 gives 0.4, which is then clamped to 0.25.
        float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
        }
    }
}
