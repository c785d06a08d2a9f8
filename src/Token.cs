using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * ================================================================================================
 *
 * Token type collectible. inherits from collectible.
 * mesh changes depending on which main world the level is located.
 *
 * ================================================================================================
 */

public class Token : Collectible {
	//Token-specific components
	public MeshFilter tokenMesh;									//changes per level world
	public Mesh[] tokens;											//world designs
	public ParticleSystem aura;
	bool bActive;
	ParticleSystem.EmissionModule em;

	void Awake()
	{
		//load specific components
		localTrans = this.transform;
		em = aura.emission;
		aSource = GetComponent<AudioSource>();
        origPos = transform.position;												//original position
		origMat = anim.transform.GetComponent<Renderer>().material;					//original material

		//loads design mesh depending on level world
		if (SceneManager.GetActiveScene().buildIndex >= 5 && SceneManager.GetActiveScene().buildIndex <= 26)
		{
			tokenMesh.mesh = tokens[0];
		}
		if (SceneManager.GetActiveScene().buildIndex >= 27 && SceneManager.GetActiveScene().buildIndex <= 35)
		{
			tokenMesh.mesh = tokens[1];
		}
		if (SceneManager.GetActiveScene().buildIndex >= 36 && SceneManager.GetActiveScene().buildIndex <= 45)
		{
			tokenMesh.mesh = tokens[2];
		}
		if (SceneManager.GetActiveScene().buildIndex >= 46 && SceneManager.GetActiveScene().buildIndex <= 55)
		{
			tokenMesh.mesh = tokens[3];
		}

		//check gamesave -> is the token already collected? if so, show that on reload
		//collected logic transfers to game master, it will load correct values for collection
		if (GameMaster.gMaster.gameSave.gameInfo[SceneManager.GetActiveScene().buildIndex].bToken)
		{
			anim.transform.GetComponent<Renderer>().material = transMat;
			em.rateOverTime = 0f;
			aura.Stop();
			bActive = false;
			// Setting bTokens for a token already collected makes Reset skip it.
			GameMaster.gMaster.bTokens = true;
		}
		else
		{
			bActive = true;
		}
	}

	//check trigger zone - sends player to move function 
	void OnTriggerEnter(Collider collider)
	{
		// bActive blocks collecting a token twice.
		if (collider.CompareTag("Player") && bActive)
		{
			//Glitter trail start
			if (glitter != null)
			{
				GameObject partGO = Instantiate(glitter, transform.position, Quaternion.identity);
				StartCoroutine("DestroyParticle", partGO);
			}

			bActive = false;

			//enable token flag
			GameMaster.gMaster.bTokens = true;

			//Collection logic
			player = collider.transform;
			bMove = true;
			StartCoroutine("Move");
		}
	}

	//does not change altcharacter flag for speedometer 
	public override void UpdateCharAttrib()
	{

	}

	//resets the token
	public override void Reset()
	{
		//only reset if token is not collected
		if (!GameMaster.gMaster.bTokens)
		{
			base.Reset();
			//shows it in the level again
			bActive = true;
			anim.transform.GetComponent<Renderer>().material = origMat;
		}
	}
}
