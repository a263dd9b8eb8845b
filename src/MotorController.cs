/*
 * Drives a vehicle from on-screen gas and brake pedals and a steering wheel. It stays idle until
 * Initialzie supplies those inputs, and Stop idles it again. FixedUpdate handles physics: it
 * accelerates, damps, turns and pulls the velocity toward the facing direction. Update handles
 * only visuals: it spins the wheels and eases the steering and body objects toward lean angles.
 * Both read the steering factor again on each call.
 */
using UnityEngine;

public class MotorController : MonoBehaviour
{
    [SerializeField]
    private float forwardAcceleration = 1.0f;

    [SerializeField]
    private float reverseAcceleration = 1.0f;

    [SerializeField]
    private float turnFactor = 1.0f;

    [SerializeField]
    private GameObject steering;

    [SerializeField]
    private GameObject[] wheels;

    [SerializeField]
    private GameObject body;

    [SerializeField]
    private GameObject rider;

    [SerializeField]
    private float wheelAngle = 30f;

    [SerializeField]
    private float bodyAngle = 60f;

    [SerializeField]
    private float dampFactor = 0.99f;

    private Rigidbody rigidBody;
    private Mechanic.SteeringWheel180 steeringWheel;
    private GameUI.SimpleRepeatButton gasPedal;
    private GameUI.SimpleRepeatButton brakePedal;
    private bool initialized = false;
    /// <summary>
    /// A squared-speed threshold of 0.0001 means a speed above 0.01.
    /// </summary>
    bool HasVelocity
    {
        get
        {
            return rigidBody.velocity.sqrMagnitude > 0.0001f;
        }
    }
    void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
    }
    void Update()
    {
        if (!initialized)
            return;
        FakeMovement(gasPedal.pressed, brakePedal.pressed, steeringWheel.CalculateSteeringFactor());
    }

    void FixedUpdate()
    {
        if (!initialized)
            return;
        Move(gasPedal.pressed, brakePedal.pressed, steeringWheel.CalculateSteeringFactor());
    }

    private void FakeMovement(bool forward, bool brake, float steeringFactor)
    {
        // When not moving, both targets stay at identity, so the steering and body ease back to
        // neutral.
        Quaternion targetSteeringAngle = Quaternion.identity;
        Quaternion targetBodyAngle = Quaternion.identity;

        if (HasVelocity)
        {
            targetSteeringAngle = Quaternion.AngleAxis(steeringFactor * wheelAngle, Vector3.up);
            targetBodyAngle = Quaternion.AngleAxis(steeringFactor * bodyAngle, Vector3.back);

            foreach(var wheel in wheels)
            {
                // Spin uses squared speed times frame time; at speed 5, a wheel turns 25 degrees
                // per second about its local forward axis.
                Quaternion wheelRotation = Quaternion.AngleAxis(rigidBody.velocity.sqrMagnitude * Time.deltaTime,Vector3.forward);
                wheel.transform.rotation *= wheelRotation;
            }
        }

        // A factor of 0.1 per frame closes 10% of the remaining gap each frame, so the easing
        // speed depends on frame rate.
        steering.transform.localRotation = Quaternion.Lerp(steering.transform.localRotation,targetSteeringAngle, 0.1f);
        body.transform.localRotation = Quaternion.Lerp(body.transform.localRotation, targetBodyAngle, 0.1f);
    }

    private void Move(bool forward, bool brake, float steeringFactor)
    {
        // Acceleration is added once per physics step without scaling by time.
        if (forward)
            rigidBody.velocity += transform.forward * forwardAcceleration;

        if (brake)
            rigidBody.velocity -= transform.forward * reverseAcceleration;

        // Each step keeps 99% of the velocity; with no input, 0.99 to the power 100 leaves about
        // 37% after 100 steps.
        rigidBody.velocity *= dampFactor;

        if (HasVelocity)
        {
            // Turning happens only while moving, by steeringFactor times turnFactor degrees per
            // step about the body's up axis.
            Quaternion rotation = Quaternion.AngleAxis(steeringFactor * turnFactor, transform.up);
            rigidBody.rotation *= rotation;
            // The sign is positive when moving forward and negative when reversing; multiplying by
            // magnitude does not change it. The lerp then removes 10% of sideways slip each step
            // without flipping direction.
            float movementSign = Mathf.Sign(Vector3.Dot(rigidBody.velocity, transform.forward * rigidBody.velocity.magnitude));
            rigidBody.velocity = Vector3.Lerp(rigidBody.velocity, movementSign * transform.forward * rigidBody.velocity.magnitude, 0.1f);
        }
    }

    /// <summary>
    /// This must be called before any movement happens; it also shows the rider.
    /// </summary>
    public void Initialzie(Mechanic.SteeringWheel180 steeringWheel, GameUI.SimpleRepeatButton gasPedal, GameUI.SimpleRepeatButton brakePedal)
    {
        this.steeringWheel = steeringWheel;
        this.gasPedal = gasPedal;
        this.brakePedal = brakePedal;
        rider.SetActive(true);
        initialized = true;
    }

    /// <summary>
    /// Only clears the flag; the rider stays active and the rigidbody keeps its current velocity.
    /// </summary>
    public void Stop()
    {
        initialized = false;
    }
}
