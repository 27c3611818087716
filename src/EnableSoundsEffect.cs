/*
 * Turns the AudioSource on while a collider whose parent is tagged Player is inside this trigger,
 * and off when it leaves; colliders without a parent are ignored.
 */
using UnityEngine;

public class EnableSoundsEffect : MonoBehaviour
{
    public AudioSource audiosourceObject;
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.transform.parent != null && other.gameObject.transform.parent.tag=="Player")
        {
            audiosourceObject.enabled = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.transform.parent != null && other.gameObject.transform.parent.tag == "Player")
        {
            audiosourceObject.enabled = false;
        }
    }

}
