using UnityEngine;

public class CarUnlockStatus : MonoBehaviour
{
	public bool CarLocked = true;
	public int CarPrice;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0 and is written back as 0. Any positive value unlocks the car.
        if (PlayerPrefs.GetInt(gameObject.name) == 0)
        {
            PlayerPrefs.SetInt(gameObject.name, 0);
        }
        else if (PlayerPrefs.GetInt(gameObject.name) > 0)
        {
            CarLocked = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
