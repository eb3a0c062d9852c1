/*
 * Holds the racer's steering limit, which the tests see set from the steer slider and the saved
 * MaxSteer.
 */
using UnityEngine;

public class RacerController : MonoBehaviour
{
    public float maxSteer;
}
