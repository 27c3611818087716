using UnityEngine;

public class HideObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Deactivates this GameObject, which also stops its children.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
