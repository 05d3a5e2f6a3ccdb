/*
 * Patrols a shooter from side to side within x of -6 to 6, reversing at random and spawning a
 * bullet every fireRate seconds. Update advances both timers and fires, while FixedUpdate reads
 * moveTimer to decide turns and applies the velocity. Disable halts the body and clears isActive,
 * which freezes both paths.
 */
using UnityEngine;

public class DefenderController : MonoBehaviour
{
    public GameObject bullet;
    public float moveSpeed;
    public float turnRate;
    public float fireRate;

    private Rigidbody2D rb;
    private Vector2 workingVelocity;
    private Rect cameraRect;
    private float moveTimer;
    private float fireTimer;
    private float percentChanceToTurn;
    private bool isActive;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        workingVelocity = new Vector2();
        cameraRect = GetCameraRect();
        moveTimer = fireTimer = 0f;
        percentChanceToTurn = 0.5f;
        isActive = true;
    }

    private void Start()
    {
        // The integer overload excludes its upper bound, so this yields 0 or 1 for an even chance
        // of starting left or right.
        workingVelocity.x = Random.Range(0, 2) != 0 ? -moveSpeed : moveSpeed;
    }

    // Update is called once per frame
    private void Update()
    {
        if (isActive)
        {
            moveTimer += Time.deltaTime;
            fireTimer += Time.deltaTime;
            if (fireTimer >= fireRate)
            {
                Instantiate(bullet, new Vector3(gameObject.transform.position.x + 0.25f, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.identity);
                fireTimer = 0f;
            }
        }
    }

    private void FixedUpdate()
    {
        if (isActive)
        {
            if (moveTimer >= turnRate)
            {
                // The turn chance grows with distance from center: x = 3 gives 0.5, and at the
                // clamp edge of 6 it reaches 1, so the defender always reverses there once the
                // timer expires.
                percentChanceToTurn = Mathf.Abs(rb.position.x) / 6f;
                if (Random.Range(0f, 1f) <= percentChanceToTurn)
                {
                    workingVelocity.x = -workingVelocity.x;
                }
                moveTimer = 0f;
            }
            rb.velocity = workingVelocity;
            rb.position = new Vector2(Mathf.Clamp(rb.position.x, -6f, 6f), rb.position.y);
        }
    }

    public void Disable()
    {
        rb.velocity = Vector2.zero;
        isActive = false;
    }

    private Rect GetCameraRect()
    {
        var bottomLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
        var topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
        return new Rect(bottomLeft.x, bottomLeft.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
    }
}
