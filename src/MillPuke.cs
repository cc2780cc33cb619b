/*
 * Plays the TrampPuke clip on pukeTramp once, after timeUntilAnim seconds have passed since this
 * component began updating.
 */
using UnityEngine;

public class MillPuke : MonoBehaviour
{
    private float timeSinceStart;
    public float timeUntilAnim = 2f;

    public GameObject pukeTramp;

    private bool puked;
    
    void Start()
    {
        
    }

    void Update()
    {
        timeSinceStart += Time.deltaTime;

        if (!puked && timeSinceStart >= timeUntilAnim)
        {
            pukeTramp.GetComponent<Animator>().Play("TrampPuke");
            puked = true;
        }
    }
}
