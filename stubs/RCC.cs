// Stand-in for the RCC_ car-physics package: only the vehicle and camera state that the game's
// scripts read and write. Nothing is simulated; whoever drives the car sets its state.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning;
    public float speed;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}

public class RCC_FixedCamera : MonoBehaviour
{
    public Transform currentCar;
}
