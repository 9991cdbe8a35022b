/*
 * When the player enters, this rescue zone fades the screen, parks the helicopter at HeliPos with
 * controls off, and hides its visuals and camera. It then starts its animator and sends each
 * injured person walking to the player. TaskCompleted restores control and the camera and reports
 * completion.
 */
using UnityEngine;

public class RescueTrigger : MonoBehaviour
{
	public Rescue[] InjuredPersons;
	
	public GameObject Cam;
	public GameObject particles;
	public Transform HeliPos;
	
	Animator anim;
	GameObject player;
	MeshRenderer meshRenderer;
	
	// Start is called before the first frame update
	void Start()
	{
		anim = GetComponent<Animator>();
		meshRenderer = GetComponent<MeshRenderer>();
	}
	
	void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
			// Re-enabling Fading restarts its opaque-then-fade cycle, hiding the teleport.
			GameObject.FindGameObjectWithTag("GameController").GetComponent<Fading>().enabled = true;
			player = other.gameObject;
			player.GetComponent<BelvaLia.Controllers.HelicopterPlayerController>().enabled = false;
			player.transform.position = HeliPos.position;
			player.transform.rotation = HeliPos.rotation;
			
			meshRenderer.enabled = false;
			particles.SetActive(false);
			Cam.SetActive(false);
			
			anim.enabled = true;
			
			foreach (Rescue r in InjuredPersons) 
			{
				// Setting Target first stops Rescue's own trigger from failing the level when it
				// reaches the helicopter.
				r.Target = other.transform;
				r.RescuePerson();
			}			
        }
    }
	
	void TaskCompleted() 
	{
		GameObject.FindGameObjectWithTag("GameController").GetComponent<Fading>().enabled = true;
		// player is set only by OnTriggerEnter, so this needs a prior entry.
		player.GetComponent<BelvaLia.Controllers.HelicopterPlayerController>().enabled = true;
		Cam.SetActive(true);
		
		GameManager.Instance.TaskComplete();
	}
}
