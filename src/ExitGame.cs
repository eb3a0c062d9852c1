using UnityEngine;


public class ExitGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyUp fires once per release, so holding Escape sends a single exit call.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AdController._AdController.exit();
        }
    }
}
