/*
 * One member of the mob: it tints itself light green while selected, keeps its x within -6 to 6,
 * and flags being hit by a Bullet-tagged trigger or touching an Enemy-tagged collider.
 * MobController drives it through MoveHorizontally and SetYVelocity and polls isDead and
 * hasReachedEnd to remove it or end the game.
 */
using UnityEngine;

public class InvaderController : MonoBehaviour
{
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    private Rect cameraRect;
    private bool isSelected;
    private bool isHit;
    private bool finishedGame;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        cameraRect = GetCameraRect();
        isSelected = isHit = finishedGame = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (isSelected)
        {
            sr.color = new Color(0.75f, 1f, 0.75f, 1f);
        }
        else
        {
            sr.color = Color.white;
        }
    }

    private void FixedUpdate()
    {
        rb.position = new Vector2(Mathf.Clamp(rb.position.x, -6f, 6f), rb.position.y);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            // Only the bullet is destroyed here; the invader just sets a flag and waits for its
            // owner to remove it.
            Destroy(other.gameObject);
            isHit = true;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            finishedGame = true;
        }
    }

    /// <summary>
    /// Callers pass a speed per second: at xVelocity 5 and a 0.02 s step the invader shifts 0.1
    /// units.
    /// </summary>
    public void MoveHorizontally(float xVelocity)
    {
        // Moves the position directly by speed times frame delta rather than setting velocity.
        rb.position = new Vector2(rb.position.x + xVelocity * Time.deltaTime, rb.position.y);
    }

    public void SetYVelocity(float yVelocity)
    {
        // Only the vertical component changes; the horizontal velocity is kept.
        rb.velocity = new Vector2(rb.velocity.x, yVelocity);
    }

    public void Select()
    {
        isSelected = true;
    }

    public void Deselect()
    {
        isSelected = false;
    }

    public bool isDead()
    {
        return isHit;
    }

    public bool hasReachedEnd()
    {
        return finishedGame;
    }

    private Rect GetCameraRect()
    {
        var bottomLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
        var topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
        return new Rect(bottomLeft.x, bottomLeft.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
    }
}
