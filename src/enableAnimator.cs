/*
 * Switches anim on when a collider whose parent is tagged Player enters this trigger, and off when
 * such a collider exits.
 */
using UnityEngine;

public class enableAnimator : MonoBehaviour {

	public Animator anim;

	void OnTriggerEnter(Collider other)
	{

		if (other.gameObject.transform.parent != null && other.gameObject.transform.parent.tag == "Player")
			anim.enabled = true;


	}
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.transform.parent != null && other.gameObject.transform.parent.tag == "Player")
			anim.enabled =false;
	}
}
