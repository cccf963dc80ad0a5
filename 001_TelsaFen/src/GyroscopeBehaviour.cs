/*
 * Turns the device gyroscope's attitude into the local rotation of a chosen object, once per frame
 * and only while enabled. Each frame the attitude's Euler angles are reordered according to the
 * serialized axis setting, sign-flipped per axis, and then combined with a fixed offset rotation.
 * EnableGyro must be called first, because Update returns early until it is.
 */
using UnityEngine;

public class GyroscopeBehaviour : MonoBehaviour {

    [SerializeField] private GameObject horizontPlane = null;
    /// <summary>
    /// Picks which attitude Euler component feeds each of the result's x, y and z slots; for
    /// example, xzy swaps y and z.
    /// </summary>
    [SerializeField] private Axises ax = Axises.xzy;
    /// <summary>
    /// Offset angles in degrees, applied after the gyro rotation in the quaternion product; nothing
    /// in this class changes them from zero.
    /// </summary>
    private float x = 0f;
    private float y = 0f;
    private float z = 0f;
    /// <summary>
    /// Per-axis sign multipliers applied after reordering: x and y are negated and z is kept.
    /// </summary>
    private float xinc = -1f;
    private float yinc = -1f;
    private float zinc = 1f;
    private bool isEnabled = false;
    private string xyz = "xyz";

    public bool IsEnabled { get { return isEnabled; } }
    /// <summary>
    /// Throws if horizontPlane has not been assigned in the inspector.
    /// </summary>
    public Transform GyroTranform { get { return horizontPlane.transform; } }

    public void EnableGyro() {
        Input.gyro.enabled = true;
        isEnabled = true;
    }

    public void DisableGyro() {
        Input.gyro.enabled = false;
        isEnabled = false;
    }

    public Quaternion GyroQuaternion {
        get { return Input.gyro.attitude; }
    }


    public Vector3 Gravity {
        get { return Input.gyro.gravity; }
    }

    public Vector3 GyroEuler {
        get { return Input.gyro.attitude.eulerAngles; }
    }


    public void Update() {
        if (!isEnabled) {
            return;
        }

        Quaternion gyroAttitude = Input.gyro.attitude;
        Vector3 gyroEulerAngles = gyroAttitude.eulerAngles;
        switch (ax) {
            case Axises.xyz:
                gyroEulerAngles = new Vector3(gyroEulerAngles.x, gyroEulerAngles.y, gyroEulerAngles.z);
                xyz = "xyz";
                break;
            case Axises.xzy:
                gyroEulerAngles = new Vector3(gyroEulerAngles.x, gyroEulerAngles.z, gyroEulerAngles.y);
                xyz = "xzy";
                break;
            case Axises.yxz:
                gyroEulerAngles = new Vector3(gyroEulerAngles.y, gyroEulerAngles.x, gyroEulerAngles.z);
                xyz = "yxz";
                break;
            case Axises.yzx:
                gyroEulerAngles = new Vector3(gyroEulerAngles.y, gyroEulerAngles.z, gyroEulerAngles.x);
                xyz = "yzx";
                break;
            case Axises.zxy:
                gyroEulerAngles = new Vector3(gyroEulerAngles.z, gyroEulerAngles.x, gyroEulerAngles.y);
                xyz = "zxy";
                break;
            case Axises.zyx:
                gyroEulerAngles = new Vector3(gyroEulerAngles.z, gyroEulerAngles.y, gyroEulerAngles.x);
                xyz = "zyx";
                break;
        }


        // With xinc=-1, yinc=-1 and zinc=1, reordered angles of (10, 20, 30) become (-10, -20,
        // 30).
        gyroEulerAngles = new Vector3(gyroEulerAngles.x * xinc, gyroEulerAngles.y * yinc, gyroEulerAngles.z * zinc);
        // Quaternion.Euler uses Unity's z, x, y rotation order, so each component's meaning
        // depends on the reordering above.
        Quaternion rotation = Quaternion.Euler(gyroEulerAngles) * Quaternion.Euler(x, y, z);
        horizontPlane.transform.localRotation = rotation;
    }

}
