/*
 * Draws an on-screen debug overlay. Each frame, Update rebuilds a text block with the pose of
 * three transforms and the field of view of two cameras, and OnGUI draws that text beside a list
 * of scene objects that carry a camera. Buttons fill that list on demand and step adapterCam's
 * field of view up or down.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using Object = UnityEngine.Object;

public class DebugSlam : MonoBehaviour {

    public Camera adapterCam;
    public Transform MarkerLessDiver;
    public Transform SceneTransform;
    public Transform CameraTransform;

    private string camerasStr = string.Empty;
    string debug = string.Empty;

	// Use this for initialization
	void Start () {
        

	}
	
	// Update is called once per frame
	void Update () {
        // Rebuilt every frame so the label always shows current values; the Fov line reads the
        // Camera component on CameraTransform's own object, so that object must have one.
        debug = "MarkerLessDiver: " + "\n" + " pos: "
                                    + MarkerLessDiver.position.ToString()
                                    + "\n"
                                    + "Euler: "
                                    + MarkerLessDiver.eulerAngles.ToString()
                                    + "\n"
                                    + "Scale: "
                                    + MarkerLessDiver.localScale.ToString()
                                    + "\n"
                                    + "SceneTransform: " + "\n"
                                    + "localPos: "
                                    + SceneTransform.localPosition.ToString()
                                    + "\n"
                                    + "localEuler: "
                                    + SceneTransform.eulerAngles.ToString()
                                    + "\n"
                                    + "localScale: "
                                    + SceneTransform.localScale.ToString()
                                    + "\n"
                                    + "CameraTransform:" + "\n"
                                    + "pos: "
                                    + CameraTransform.position.ToString()
                                    + "\n"
                                    + "euler: "
                                    + CameraTransform.eulerAngles.ToString()
                                    + "\n"
                                    + "Fov: "
                                    + CameraTransform.GetComponent<Camera>().fieldOfView.ToString()

                                    + "\n"
                                    + "AFov: "
                                    + adapterCam.fieldOfView.ToString()

                                    ;
    }
    void OnGUI()
    {
        // The pose text sits in a 500-pixel box at the left and the camera list starts at x 520,
        // so the two labels do not overlap.
        GUI.Label(new Rect(10, 10, 500, 500), debug);

        GUI.Label(new Rect(520, 10, 400, 500), camerasStr);

        if(GUI.Button(new Rect(10, 400, 100, 100), "press"))
        {
            // On a press, the scene's GameObjects are scanned and camerasStr is emptied first, so
            // repeat presses rebuild the list rather than append duplicates.
            Object[] allObjs = MonoBehaviour.FindSceneObjectsOfType(typeof(GameObject));
            camerasStr = string.Empty;
            foreach (var item in allObjs)
            {
                if (((GameObject)item).GetComponent<Camera>() != null)
                {
                    // Each name is prefixed with a newline, so the list starts with an empty line
                    // and has one name per line after it.
                    camerasStr += "\n" + ((GameObject)item).name;
                }
            }
        }


        if(GUI.Button(new Rect(110, 400, 100, 100), "+"))
        {
            // Each press of + or - changes adapterCam's field of view by one degree, and the new
            // value appears in the AFov line on the next frame.
            adapterCam.fieldOfView = adapterCam.fieldOfView + 1;   
        }

        if(GUI.Button(new Rect(210, 400, 100, 100), "-"))
        {
            adapterCam.fieldOfView = adapterCam.fieldOfView - 1;
        }
    }
}
