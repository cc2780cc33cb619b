/*
 * Tints the sprite red when Flash is called and fades it back to white over 0.4 s. Once gameWorld
 * reaches z -16.5 or less, it turns on fartParticle and floats the object upward with growing
 * speed.
 */
using UnityEngine;

public class Koopa : MonoBehaviour
{
    private float flashTime;
    private float flySpeed = 0.1f;

    public GameObject gameWorld;
    public GameObject fartParticle;
    
    void Start()
    {
    }

    public void Flash()
    {
        Debug.Log("flash");
        flashTime = 0.4f;
    }
    
    void Update()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (flashTime > 0)
        {
            // Green and blue start at 1 - 0.4*2 = 0.2 and climb to 1 as flashTime runs down.
            sprite.color = new Color(1, 1-flashTime*2, 1-flashTime*2, 1);
            flashTime -= Time.deltaTime;
            if (flashTime <= 0)
                flashTime = 0;
        }
        else
        {
            sprite.color = Color.white;
        }

        if (gameWorld.transform.position.z <= -16.5f)
        {
            fartParticle.SetActive(true);
            Vector3 pos = transform.position;
            pos.y += Time.deltaTime*flySpeed;
            transform.position = pos;
            flySpeed += Time.deltaTime * 4f;
            if (flySpeed >= 4f)
                flySpeed = 4f;
        }
    }
}
