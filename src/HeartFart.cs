/*
 * Moves the tramp toward each waypoint in turn at trampMoveSpeed units per second. It advances to
 * the next waypoint while active and within one frame's step of the current one, and stops at the
 * last. From the fourth waypoint on it replays the press animation.
 */
using UnityEngine;

public class HeartFart : MonoBehaviour
{
 public GameObject[] waypoints;
 int destPoint = 0;
 public GameObject tramp;
 public float trampMoveSpeed = 5f;

 // Start is called before the first frame update
 void Start()
 {

 }

 // Update is called once per frame
 void Update()
 {
  Vector3 direction = waypoints[destPoint].transform.position - tramp.transform.position;
  direction.Normalize();

  if (destPoint < waypoints.Length)
  {
   direction = direction * Time.deltaTime * trampMoveSpeed;
   tramp.transform.position = tramp.transform.position + direction;
  }

  if (tramp.active && Vector3.Distance(waypoints[destPoint].transform.position, tramp.transform.position) <= Time.deltaTime * trampMoveSpeed && destPoint < waypoints.Length - 1)
  {
   destPoint++;

   if (destPoint >= 3)
   {
    tramp.GetComponent<Animator>().Play("ToiletSpriteCombinedPress");
   }
  }
 }
}
