/*
 * Sends the object straight up at moveSpeed on start and destroys it once its body reaches a y of
 * 10 or more.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public float moveSpeed;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        rb.velocity = new Vector2(0, moveSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        if (rb.position.y >= 10f)
        {
            Destroy(gameObject);
        }
    }
}
