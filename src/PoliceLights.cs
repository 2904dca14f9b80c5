using UnityEngine;

/// <summary>
/// Sits on the player's bike and shows its lights while activeLight is set.
/// </summary>
public class PoliceLights : MonoBehaviour
{
    public bool activeLight;
    public GameObject lights;

    // Update is called once per frame
    void Update()
    {
        lights.SetActive(activeLight);
    }
}
