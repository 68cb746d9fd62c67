using UnityEngine;

public class itemsScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        move();
    }

    void move()
    {
        // Moves left at 500 local units per second, independent of frame rate.
        transform.localPosition = new Vector2(transform.localPosition.x + (-500) * Time.deltaTime, transform.localPosition.y);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only a collider tagged "border" removes the item.
        if(other.gameObject.tag =="border")
        {
            Destroy(gameObject);
        }
    }
}
