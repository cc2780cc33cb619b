using UnityEngine;

/// <summary>
/// Has no per-frame work; it only caches this object's Animator.
/// </summary>
public class TrampMill : MonoBehaviour
{
    private Animator trampAnimator;
    
	// Use this for initialization
	void Start()
    {
        trampAnimator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update()
    {
		
	}
}
