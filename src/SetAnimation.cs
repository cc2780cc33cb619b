using UnityEngine;

public class SetAnimation : MonoBehaviour
{
    private Animator trampAnimator;
    public string animationToPlay;
    
	// Use this for initialization
	void Start()
    {
        trampAnimator = GetComponent<Animator>();
        // Needs an Animator on this object. The state is started once, at Start.
        trampAnimator.Play(animationToPlay);
    }
	
	// Update is called once per frame
	void Update()
    {
		
	}
}
