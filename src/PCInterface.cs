/*
 * Sets up a player object: on Start it tags the object Player, makes sure a Rigidbody, CharAttrib
 * and CharMotion are attached, and then copies the public tuning fields into CharAttrib through
 * SetValues. CreateCam can build a main camera object that carries a MultiCamController.
 */
using UnityEngine;

public class PCInterface : MonoBehaviour {

    public int         altForm;
    public bool        bAltPlayerType;
    public int         altControllerType;
    public int         health;
    public float       moveSpeed;
    public float       walkClamp;
    public float       runClamp;
    public float       runMultiplier;
    public float       deadZone;
    public bool        rigidConstraints;
    public float       jumpIntensity;
    public float       extendedJumpIntensity;
    public float       characterHeight;
    public float       ceilingCap;
    public float       bubbleSpeed;
    public float       slope;
    public float       jumpClamp;
    public PlayerInput pInput;
    private CharAttrib pcAttrib;

    private void Start() {
        transform.tag = "Player";
        if (transform.gameObject.GetComponent<Rigidbody>() == null) {
            transform.gameObject.AddComponent<Rigidbody>();
        }
        if (transform.gameObject.GetComponent<CharAttrib>() == null) {
            transform.gameObject.AddComponent<CharAttrib>();
        }
        // Fetched after the possible AddComponent, so a CharAttrib is always attached by this
        // point.
        this.pcAttrib = transform.gameObject.GetComponent<CharAttrib>();
        if (transform.gameObject.GetComponent<CharMotion>() == null) {
            transform.gameObject.AddComponent<CharMotion>();
        }
        // Runs last, once all three components exist, because SetValues writes through pcAttrib.
        SetValues();
    }

    private void SetupCamera() {
        if (GameObject.FindGameObjectWithTag("MainCamera")
            && GameObject.FindGameObjectWithTag("MainCamera").GetComponent("MultiCamController")) {
        }
    }

    private void CreateCam() {
        // Builds a new GameObject with the components a main camera uses, tagged so
        // FindGameObjectWithTag("MainCamera") can locate it.
        GameObject cameraGO = new GameObject();
        cameraGO.gameObject.AddComponent<Camera>(); // Add camera component
        cameraGO.gameObject.AddComponent<GUILayer>(); // Add GUILayer component
        cameraGO.gameObject.AddComponent<AudioListener>(); // Add AudioListener component
        // Create MultiCam controls
        cameraGO.gameObject.AddComponent<MultiCamController>();
        // Add main camera tag
        cameraGO.transform.tag = "MainCamera";
    }

    //Set the initial Attributes of the Player Controller
    public void SetValues() {
        // Public so the inspector values can be pushed again; it needs pcAttrib, which Start
        // assigns.
        pcAttrib.SetForm(altForm);
        pcAttrib.SetSpeed(moveSpeed);
        pcAttrib.SetJumpIntensity(jumpIntensity);
        pcAttrib.SetExtendJumpIntensity(extendedJumpIntensity);
        pcAttrib.SetWalkClamp(walkClamp);
        pcAttrib.SetRunClamp(runClamp);
        pcAttrib.SetRunMultiplier(runMultiplier);
        pcAttrib.SetHealth(health);
        pcAttrib.SetCeiling(ceilingCap);
        pcAttrib.SetBubbleSpeed(bubbleSpeed);
        pcAttrib.SetSlopeAngle(slope);
        pcAttrib.SetJumpClamp(jumpClamp);
        // A negative height becomes 1; zero and positive values are kept.
        if (characterHeight < 0) {
            characterHeight = 1;
        }
        // With bAltPlayerType the alternate controller type comes from altControllerType and is
        // switched on; otherwise the type mirrors altForm and the alternate controller is not
        // activated here.
        if (bAltPlayerType) {
            pcAttrib.SetAltConType(altControllerType);
            pcAttrib.ActivateAltController();
        } else {
            pcAttrib.SetAltConType(altForm);
        }
    }
}
