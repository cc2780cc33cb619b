/*
 * Feeds per-frame parameters to the material of a UI Text component. Start caches the Text and its
 * material. Update then writes the stage and, for the chosen stage, a time phase, direction and Y
 * flag for each of R, G and B. Stage -1 writes zero phases with the first stage's settings, stages
 * 0 to 3 use the field sets numbered 1 to 4, and any other value writes only _Stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroTextControl : MonoBehaviour
{
 Text text;
 Material material;

 /// <summary>
 /// Valid values are -1 to 3. Stage n reads the fields numbered n + 1.
 /// </summary>
 public int stage = 0;

 /// <summary>
 /// Rates in cycles per second. For example, 2 makes that channel's phase run from 0 to 1 twice
 /// each second.
 /// </summary>
 public float stage1timeR = 1f;
 public float stage1timeG = 1f;
 public float stage1timeB = 1f;

 public float stage2timeR = 1f;
 public float stage2timeG = 1f;
 public float stage2timeB = 1f;

 public float stage3timeR = 1f;
 public float stage3timeG = 1f;
 public float stage3timeB = 1f;

 public float stage4timeR = 1f;
 public float stage4timeG = 1f;
 public float stage4timeB = 1f;

 public float stage1directionR = 0f;
 public float stage1directionG = 0f;
 public float stage1directionB = 0f;

 public float stage1useYR = 0f;
 public float stage1useYG = 0f;
 public float stage1useYB = 0f;

 public float stage2directionR = 0f;
 public float stage2directionG = 0f;
 public float stage2directionB = 0f;

 public float stage2useYR = 0f;
 public float stage2useYG = 0f;
 public float stage2useYB = 0f;

 public float stage3directionR = 0f;
 public float stage3directionG = 0f;
 public float stage3directionB = 0f;

 public float stage3useYR = 0f;
 public float stage3useYG = 0f;
 public float stage3useYB = 0f;

 public float stage4directionR = 0f;
 public float stage4directionG = 0f;
 public float stage4directionB = 0f;

 public float stage4useYR = 0f;
 public float stage4useYG = 0f;
 public float stage4useYB = 0f;

 // Start is called before the first frame update
 void Start()
 {
  text = GetComponent<Text>();
  material = text.material;
 }

 // Update is called once per frame
 void Update()
 {
  // Written every frame, before and regardless of which branch below runs.
  material.SetInt("_Stage", stage);

  if (stage == -1) // no animation, just write using the dir & modtype of 1
  {
   // Zero phases freeze the effect while still applying the first stage's directions and Y flags.
   material.SetFloat("_TimeR", 0f);
   material.SetFloat("_TimeG", 0f);
   material.SetFloat("_TimeB", 0f);

   material.SetFloat("_DirectionR", stage1directionR);
   material.SetFloat("_DirectionG", stage1directionG);
   material.SetFloat("_DirectionB", stage1directionB);
   material.SetFloat("_UseYR", stage1useYR);
   material.SetFloat("_UseYG", stage1useYG);
   material.SetFloat("_UseYB", stage1useYB);
  }

  if (stage == 0)
  {
   // Time multiplied by the rate, modulo 1, gives a repeating ramp from 0 to 1. A negative rate
   // gives a ramp from 0 to -1, because the C# remainder keeps the sign of its left operand.
   material.SetFloat("_TimeR", (Time.time * stage1timeR) % 1);
   material.SetFloat("_TimeG", (Time.time * stage1timeG) % 1);
   material.SetFloat("_TimeB", (Time.time * stage1timeB) % 1);

   material.SetFloat("_DirectionR", stage1directionR);
   material.SetFloat("_DirectionG", stage1directionG);
   material.SetFloat("_DirectionB", stage1directionB);
   material.SetFloat("_UseYR", stage1useYR);
   material.SetFloat("_UseYG", stage1useYG);
   material.SetFloat("_UseYB", stage1useYB);
  }
  else if (stage == 1)
  {
   // Same scheme as stage 0, using the second set of fields.
   material.SetFloat("_TimeR", (Time.time * stage2timeR) % 1);
   material.SetFloat("_TimeG", (Time.time * stage2timeG) % 1);
   material.SetFloat("_TimeB", (Time.time * stage2timeB) % 1);

   material.SetFloat("_DirectionR", stage2directionR);
   material.SetFloat("_DirectionG", stage2directionG);
   material.SetFloat("_DirectionB", stage2directionB);
   material.SetFloat("_UseYR", stage2useYR);
   material.SetFloat("_UseYG", stage2useYG);
   material.SetFloat("_UseYB", stage2useYB);
  }
  else if (stage == 2)
  {
   // Same scheme, using the third set of fields.
   material.SetFloat("_TimeR", (Time.time * stage3timeR) % 1);
   material.SetFloat("_TimeG", (Time.time * stage3timeG) % 1);
   material.SetFloat("_TimeB", (Time.time * stage3timeB) % 1);

   material.SetFloat("_DirectionR", stage3directionR);
   material.SetFloat("_DirectionG", stage3directionG);
   material.SetFloat("_DirectionB", stage3directionB);
   material.SetFloat("_UseYR", stage3useYR);
   material.SetFloat("_UseYG", stage3useYG);
   material.SetFloat("_UseYB", stage3useYB);
  }
  else if (stage == 3)
  {
   // Same scheme, using the fourth set of fields.
   material.SetFloat("_TimeR", (Time.time * stage4timeR) % 1);
   material.SetFloat("_TimeG", (Time.time * stage4timeG) % 1);
   material.SetFloat("_TimeB", (Time.time * stage4timeB) % 1);

   material.SetFloat("_DirectionR", stage4directionR);
   material.SetFloat("_DirectionG", stage4directionG);
   material.SetFloat("_DirectionB", stage4directionB);
   material.SetFloat("_UseYR", stage4useYR);
   material.SetFloat("_UseYG", stage4useYG);
   material.SetFloat("_UseYB", stage4useYB);
  }
 }
}
