using UnityEngine;

public class TrampolinePuke : MonoBehaviour
{

    public GameObject trampolineParticle;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reasserted every frame, so switching it off elsewhere lasts one frame at most.
        trampolineParticle.SetActive(true);
    }
}
