using UnityEngine;

/// <summary>
/// Has no behaviour; game flow is driven by MobController.
/// </summary>
public class GameEngine : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
