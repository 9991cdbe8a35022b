using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rescue : MonoBehaviour
{	
	public Transform Target;
	public float speed;
	
	Animator anim;
	
    // Start is called before the first frame update
    void Start() {
		anim = GetComponent<Animator>();
	}
	
	public void RescuePerson() {
		anim.SetBool("Walk", true);
		StartCoroutine(MovePerson());
	}
	
	IEnumerator MovePerson() {
		transform.LookAt(Target);
		// MoveTowards lands exactly on the target, so this ends; it also stops once the game is
		// lost.
		while (transform.position != Target.position && GameManager.Instance.GameStatus != "Loose") {
			transform.position = Vector3.MoveTowards(transform.position, Target.position, speed * Time.deltaTime);
			yield return null;
		}
		anim.SetBool("Walk", false);	
	}
		
	/// <summary>
	/// A helicopter touching a person hides them and fails the level with code 3, unless the
	/// person was sent to it to be rescued (their Target is set).
	/// </summary>
	void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && Target == null)
        {
            gameObject.SetActive(false);
            GameManager.Instance.GameLoose(3);
        }
    }	
}
