using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the suspect's car. While the player's bike stays within 2 units the car pulls over and
/// bustedFill rises; a full bar is a bust.
/// </summary>
public class Busted : MonoBehaviour
{
    public bool stopAgent;
    public bool isBusted;
    public Image bustedFill;

    // Update is called once per frame
    void Update()
    {
        stopAgent = false;
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2f);
        foreach (Collider h in hitColliders)
        {
            if (h.tag.Equals("Player"))
            {
                stopAgent = true;
            }
        }

        if (stopAgent)
        {
            // The fill rises by 0.25 per second, so a bust takes 4 s. Image clamps fillAmount to 1.
            bustedFill.fillAmount += 0.25F * Time.deltaTime;

            if (bustedFill.fillAmount == 1)
            {
                isBusted = true;
            }
        }
    }
}
