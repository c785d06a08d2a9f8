using UnityEngine;

/*
 * ================================================================================================
 * 
 * Wind-based force volume that influences player when within trigger zone using a variety of axis
 * conditions. Force grows with the inverse square of the distance from the start position.
 * 
 * ================================================================================================
 */

public class WindEffect : MonoBehaviour {
	public bool bXY;                    //use full distance from start position
    public bool bX;                     //use distance on x axis only
	public bool bY;                     //use distance on y axis only
    public bool bNormalOnly;
	public bool bBallOnly;

	public float maxForce;
	public float forceFactor;

	public Transform startPos;
    public Transform windDirection;

	Vector3 playerPos;

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player") )
		{
            // Enter and Stay share one calculation, so force also applies on the first contact
            // frame.
            Vector3 result = Vector3.zero;
            playerPos = collider.transform.position;

            result = ApplyForce();

            collider.transform.GetComponent<Rigidbody>().AddForce(result);
        }
	}

    void OnTriggerStay(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            Vector3 result = Vector3.zero;
            playerPos = collider.transform.position;

            result = ApplyForce();

            collider.transform.GetComponent<Rigidbody>().AddForce(result);
        }
    }

	void OnTriggerExit(Collider collider)
    {
		if (collider.CompareTag("Player"))
		{
			playerPos = Vector3.zero;
		}
	}

    void Start()
    {
		// A zero factor would always give zero force, so it defaults to 1.
		if (forceFactor == 0) { forceFactor = 1; }
	}

    void Update()
    {

    }

    //finds distance then plugs into algorithm, returns force to add
    Vector3 ApplyForce()
    {
        Vector3 vForce = Vector3.zero;
        float distanceFromOrigin = 0f;

        // Only the first set flag among bXY, bY and bX is used; with none set, the distance stays
        // zero.
        if (bXY)
        {
            distanceFromOrigin = Vector3.Distance(startPos.position, playerPos);
        }
        else if (bY)
        {
            distanceFromOrigin = Mathf.Abs(startPos.position.y - playerPos.y);
        }
        else if (bX)
        {
            distanceFromOrigin = Mathf.Abs(startPos.position.x - playerPos.x);
        }

        // At zero distance the raw distance is kept, so the force becomes zero instead of dividing
        // by zero.
        if (distanceFromOrigin > 0)
        {
            distanceFromOrigin = forceFactor / distanceFromOrigin;
            // Inverse square: forceFactor 2 at distance 4 gives (2/4)^2 = 0.25 times maxForce.
            distanceFromOrigin *= distanceFromOrigin;
		}

        vForce = maxForce * distanceFromOrigin * windDirection.forward;

        // Only x and y are clamped, so the z component can exceed maxForce near the start
        // position.
        vForce.x = Mathf.Clamp(vForce.x, -maxForce, maxForce);
        vForce.y = Mathf.Clamp(vForce.y, -maxForce, maxForce);

        return vForce;
    }

    //allows trigger
    public void Activate()
    {
        GetComponent<Collider>().enabled = true;
    }

    //disables trigger
    public void Deactivate()
    {
        GetComponent<Collider>().enabled = false;
    }
}
