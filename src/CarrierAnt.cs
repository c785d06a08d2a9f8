/*
 * An enemy that walks along a waypoint path handed in by its spawner. Its crystal tints toward
 * dangerColor while the player is inside its trigger and fades back after. Movement and the
 * optional turn run in the PauseDetector coroutine, which does nothing while the game is paused,
 * and the color fade runs in Update. On passing the last waypoint it calls UpdateCounter upward
 * and destroys itself. Neutral shatters the crystal, and only the first call does so.
 */
using UnityEngine;
using System.Collections;

public class CarrierAnt : Enemy {

    public AudioClip shatter;
    public ParticleSystem crystal;

    public Transform[] path;
    public float moveSpeed;

    public MeshRenderer mrCrystal;
    public Color dangerColor;
    public float colorChangeRate;

    private bool bColorChange;
    private bool bColorDir; //True from orig to danger, false from danger to orig
    private Color origColor;

    /// <summary>
    /// Index of the waypoint currently being walked to.
    /// </summary>
    private int counter;

    private bool bTurn;
    private bool bTurnEnabled;
    private Vector3 vRotation;

    private AudioSource aSource;
    private float baseVolume;

    /// <summary>
    /// Cleared by the first Neutral, which makes later calls do nothing.
    /// </summary>
    private bool bShatter = true;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            bColorChange = true;
            bColorDir = true;
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            bColorChange = true;
            bColorDir = false;
        }
    }

    public override void Start()
    {
        base.Start();

        bColorDir = true;

        // Cached so the fade can return to the crystal's starting reflect color.
        origColor = mrCrystal.material.GetColor("_ReflectColor");

        aSource = GetComponent<AudioSource>();

        // Starting volume, scaled by the global sfx volume when the shatter plays.
        baseVolume = aSource.volume;

        StartCoroutine("PauseDetector");
    }

    private IEnumerator PauseDetector()
    {
        while (true)
        {
            // The coroutine keeps looping while paused, so the ant resumes moving by itself when
            // the pause ends.
            if (GameMaster.gMaster.bPause)
            {
                //do nothing
            }
            else
            {
                Move();

                if (bTurn)
                {
                    Turn(vRotation);
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    void Update()
    {
        if (bColorChange)
        {
            ColorChange();
        }
    }

    private void ColorChange()
    {
        Color curColor = mrCrystal.material.GetColor("_ReflectColor");

        Color newColor;

        if (bColorDir)
        {
            // Each frame covers a fraction deltaTime*colorChangeRate of the remaining gap. With a
            // rate of 6 at 60 fps that is 10%, so the color closes in on the target geometrically.
            // bColorChange clears only when the result compares equal to the target.
            newColor = Color.Lerp(curColor,dangerColor,Time.deltaTime*colorChangeRate);

            if (newColor == dangerColor) { bColorChange = false; }
        }
        else
        {
            newColor = Color.Lerp(curColor, origColor,Time.deltaTime*colorChangeRate);

            if (newColor == origColor) { bColorChange = false; }
        }

        mrCrystal.material.SetColor("_ReflectColor",newColor);
    }

    private void Move()
    {
        if (counter < path.Length)
        {
            //checks distance, if it reaches its destination it will increase the counter that manages the index.
            if (Vector3.Distance(transform.position, path[counter].position) < 0.25f)
            {
                counter++;
                
                // The turn stored by ActivateTurning starts when the first waypoint is reached. It
                // runs at most once per ActivateTurning, because bTurnEnabled is cleared here.
                if (counter == 1 && bTurnEnabled)
                {
                    bTurn = true;
                    bTurnEnabled = false;
                }

                if (counter == path.Length)
                {
                    // The message reaches the spawner parent so it can free a slot.
                    // DontRequireReceiver lets an ant with no listening parent still be destroyed.
                    SendMessageUpwards("UpdateCounter", SendMessageOptions.DontRequireReceiver);
                    Destroy(transform.gameObject);
                }
            }

            // This is the same as counter < path.Length. After the last waypoint no index past the
            // end of path is read.
            if ((counter + 1) <= path.Length)
            {
                transform.position = Vector3.MoveTowards(transform.position, path[counter].position, Time.deltaTime * moveSpeed);
            }
        }
    }

    //sets path to the path
    public void SetPaths(Transform[] targetPath)
    {
        path = targetPath;
    }

    public void Turn(Vector3 angle)
    {
        // Eases toward the target rotation by a fraction deltaTime*10 each call.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(angle), Time.deltaTime*10);

        // Turning ends when the magnitude of the current Euler angles equals that of the target
        // angles.
        if (transform.rotation.eulerAngles.magnitude == angle.magnitude)
        {
            bTurn = false;
        }
    }

    public void ActivateTurning(Vector3 angle)
    {
        // Only stores the angle; the turn starts when Move reaches the first waypoint.
        vRotation = angle;
        bTurnEnabled = true;
    }

    //on hit, shatters
    public override void Neutral()
    {
        if (bShatter)
        {
            base.Neutral();

            mrCrystal.enabled = false;
            // The volume is the AudioSource's starting volume times GameMaster's sfxVol.
            aSource.PlayOneShot(shatter,baseVolume*GameMaster.gMaster.sfxVol);
            crystal.Play();
            bShatter = false;
        }
    }
}
