using UnityEngine;
using UnityEngine.UI;

public class DrivingPoints : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Re-reads the stored points every frame. This object needs a Text component.
        gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("DrivingPoints").ToString();
    }
}
