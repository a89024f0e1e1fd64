/*
 * Moves a wandering animal around a rectangle centered on its starting spot. Motion runs on the
 * transform, not through physics. SetNewDestination waits a random time, picks a random point in
 * the rectangle, turns toward it and sets a per-axis velocity. FixedUpdate moves by that velocity
 * and restarts the coroutine on arrival. Collisions and triggers also restart it, and triggers
 * first push the animal away.
 */
using UnityEngine;
using System.Collections;

public class WildBoar : MonoBehaviour {
    private Rigidbody mRBody;
    private Vector3 originalPosition;
    private Vector3 mDestination;
    private float deltaX;
    private float deltaZ;
    private float dX;
    private float dZ;
    private bool isDestinationSetting;

    public Vector2 mPosition1 = new Vector2(-5, -5);
    public Vector2 mPosition2 = new Vector2(5, 5);
    public float mSpeed = 1f;
    [Range(0, 5)]
    public float thinkDelay = 1f;

    // Use this for initialization
    void Awake() {
        mRBody = GetComponent<Rigidbody>();
        originalPosition = transform.position;
        isDestinationSetting = false;
        // The model is turned around once at spawn; later facing comes from setting forward in
        // SetNewDestination.
        transform.Rotate(0, 180, 0);
    }

    void Start() {
        // Calling Stop here keeps the animal still until Go is called.
        Stop();
    }

    void FixedUpdate() {
        // A zero velocity means the animal is stopped or waiting inside the coroutine, so it is
        // not moved.
        if (deltaX == 0 && deltaZ == 0) return;
        Vector3 _position = transform.position;
        
        dX = deltaX * Time.deltaTime;
        dZ = deltaZ * Time.deltaTime;
        _position.x += dX;
        _position.z += dZ;
        transform.position = _position;
        
        if (CheckArrival()) {
            StartCoroutine("SetNewDestination");
        }
    }

    IEnumerator SetNewDestination() {
        // Collisions and triggers can start this coroutine every tick, so the flag makes later
        // starts exit while one is still waiting.
        if (isDestinationSetting) yield break;
        isDestinationSetting = true;
        deltaX = 0;
        deltaZ = 0;
        mRBody.velocity = Vector3.zero;
        mRBody.angularVelocity = Vector3.zero;

        // Float Random.Range may return anywhere from 0 to thinkDelay.
        yield return new WaitForSeconds(Random.Range(0, thinkDelay));
        // The two corners are offsets from the start position, and their y values map to world z.
        // With the defaults and a start of (2, 0, 3), x is chosen from -3 to 7 and z from -2 to 8.
        float minX = Mathf.Min(mPosition1.x, mPosition2.x) + originalPosition.x;
        float maxX = Mathf.Max(mPosition1.x, mPosition2.x) + originalPosition.x;
        float minY = Mathf.Min(mPosition1.y, mPosition2.y) + originalPosition.z;
        float maxY = Mathf.Max(mPosition1.y, mPosition2.y) + originalPosition.z;
        mDestination = new Vector3(Random.Range(minX, maxX), transform.position.y, Random.Range(minY, maxY));
        Vector3 delta_vector = mDestination - transform.position;
        delta_vector.Normalize();
        transform.forward = delta_vector;
        // The direction is normalized, so mSpeed is the speed in units per second along the path.
        deltaX  = delta_vector.x * mSpeed;
        deltaZ  = delta_vector.z * mSpeed;
        isDestinationSetting = false;
    }

    void OnCollisionEnter(Collision coll) {
        StartCoroutine("SetNewDestination");
    }

    void OnTriggerEnter(Collider coll) {
        AvoidBar(coll);
        StartCoroutine("SetNewDestination");
    }

    void OnTriggerStay(Collider coll) {
        AvoidBar(coll);
        StartCoroutine("SetNewDestination");
    }

    /// <summary>
    /// The animal is shifted away from the other collider's center by the length of its last step,
    /// using dX and dZ from the latest FixedUpdate.
    /// </summary>
    private void AvoidBar(Collider coll) {        
        Vector2 _speed = new Vector2(dX, dZ);
        Vector3 _len = transform.position - coll.transform.position;
        _len.Normalize();
        _len *= _speed.magnitude;
        transform.position = new Vector3(transform.position.x + _len.x, transform.position.y, transform.position.z + _len.z);
    }

    /// <summary>
    /// Arrival means passing the destination on either axis, based on the sign of motion. Whichever
    /// axis is crossed first ends the leg.
    /// </summary>
    private bool CheckArrival() {
        if (deltaX > 0 && transform.position.x > mDestination.x)
            return true;
        if (deltaX < 0 && transform.position.x < mDestination.x)
            return true;
        if (deltaZ > 0 && transform.position.z > mDestination.z)
            return true;
        if (deltaZ < 0 && transform.position.z < mDestination.z)
            return true;
        return false;
    }

    public void SetKinematic(bool flag) {
        mRBody.isKinematic = flag;
    }

    /// <summary>
    /// StopCoroutine by name works here because the coroutine is only ever started by name.
    /// </summary>
    public void Stop() {
        StopCoroutine("SetNewDestination");
        deltaX = 0;
        deltaZ = 0;
        isDestinationSetting = false;
    }

    public void Go() {
        StartCoroutine("SetNewDestination");
    }
}
