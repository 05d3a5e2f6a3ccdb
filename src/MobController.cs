/*
 * Spawns a grid of randomly chosen invader prefabs under this object and sets them falling at
 * ySpeed. The player drags a box with the left mouse button to select invaders, which the
 * horizontal input axis then steers. Each frame Update first removes dead invaders, then ends the
 * game when none remain or any invader reports reaching the end: it disables the defender, halts
 * the mob and shows the survivor count. OnGUI draws the drag box while the button is held, and the
 * nested Utils class turns mouse positions into screen rectangles and viewport bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MobController : MonoBehaviour
{
    public GameObject invaderAngry;
    public GameObject invaderHappy;
    public GameObject invaderHealthy;
    public GameObject defender;
    public Text gameOverText;
    public int invadersPerMob;
    public int rowsOfInvaders;
    public float xSpeed;
    public float ySpeed;

    private GameObject[] invaders;
    private Rigidbody2D rb;
    private List<GameObject> mob;
    private List<GameObject> selectedInMob;
    private Vector3 mousePosInit;
    private bool isSelecting;

    private void Awake()
    {
        invaders = new GameObject[3];
        rb = GetComponent<Rigidbody2D>();
        mob = new List<GameObject>();
        selectedInMob = new List<GameObject>();
        isSelecting = false;
        
        // Gathered in an array so InitMob can pick a prefab by random index.
        invaders[0] = invaderAngry;
        invaders[1] = invaderHappy;
        invaders[2] = invaderHealthy;
    }

    private void Start()
    {
        InitMob(invadersPerMob, rowsOfInvaders);

        foreach (var invader in mob)
        {
            invader.GetComponent<InvaderController>().SetYVelocity(ySpeed);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        DeleteDeadInvaders();
        // Once true this condition stays true, so the block runs again every frame, keeping the
        // mob stopped and the text current.
        if (mob.Count == 0 || hasReachedEnd())
        {
            defender.GetComponent<DefenderController>().Disable();
            // Zeroing ySpeed also stops this object's own body, because FixedUpdate copies it into
            // the velocity.
            ySpeed = 0;
            foreach (var invader in mob)
            {
                invader.GetComponent<InvaderController>().SetYVelocity(ySpeed);
            }
            gameOverText.text = "Ended with " + mob.Count + " invaders alive";
            gameOverText.enabled = true;
        }
        if (Input.GetMouseButtonDown(0))
        {
            mousePosInit = Input.mousePosition;
            isSelecting = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button replaces the old selection: previous invaders are deselected
            // first, then every invader whose viewport position falls inside the dragged box is
            // selected.
            foreach (var invader in selectedInMob)
            {
                invader.GetComponent<InvaderController>().Deselect();
            }
            selectedInMob.Clear();
            selectedInMob = GetInvadersInSelection(Utils.GetViewportBounds(mousePosInit, Input.mousePosition));
            foreach (var invader in selectedInMob)
            {
                invader.GetComponent<InvaderController>().Select();
            }
            isSelecting = false;
        }

        // A right click clears the selection without choosing new invaders.
        if (Input.GetMouseButtonDown(1))
        {
            foreach (var invader in selectedInMob)
            {
                invader.GetComponent<InvaderController>().Deselect();
            }
            selectedInMob.Clear();
        }
        
    }

    private void FixedUpdate()
    {
        rb.velocity = new Vector2(0, ySpeed);
        if (selectedInMob.Count > 0)
        {
            foreach (var invader in selectedInMob)
            {
                // With keyboard input GetAxisRaw is -1, 0 or 1, so selected invaders slide left or
                // right at xSpeed units per second.
                invader.GetComponent<InvaderController>().MoveHorizontally(Input.GetAxisRaw("Horizontal") * xSpeed);   
            }
        }
    }

    private void OnGUI()
    {
        if (isSelecting)
        {
            // Create a rect from both mouse positions
            var rect = Utils.GetScreenRect(mousePosInit, Input.mousePosition);
            Utils.DrawScreenRectWithBorder(rect, new Color(0.5f, 0.5f, 0.5f, 0.25f), new Color(0.75f, 0.75f, 0.75f, 0.75f), 4f);
        }
    }

    private List<GameObject> GetInvadersInSelection(Bounds bounds)
    {
        var selected = new List<GameObject>();
        foreach (var invader in mob)
        {
            // Membership depends only on where the invader appears on screen, within the
            // clip-plane depth range set by GetViewportBounds.
            if (bounds.Contains(Camera.main.WorldToViewportPoint(invader.transform.position)))
            {
                selected.Add(invader);
            }
        }
        return selected;
    }

    private void InitMob(int quantity, int rows)
    {
        for (int r = 0; r < rows; r++)
        {
            // Each row gets 2k + 1 invaders at integer x from -k to k, with k = quantity / 2 /
            // rows in integer division, placed at y = 4 - r; quantity 10 with rows 2 gives k = 2,
            // five per row and ten in all. With rows 0 the outer loop never runs, so the division
            // is never reached.
            for (int i = -quantity / 2 / rows; i <= quantity / 2 / rows; i++)
            {
                mob.Add(Instantiate(invaders[Random.Range(0, invaders.Length)], new Vector3(i, 4 - r, 0), Quaternion.identity, gameObject.transform));

            }
        }
    }

    private void DeleteDeadInvaders()
    {
        int i = 0;
        // i only advances when nothing is removed, since removal shifts the next invader into slot
        // i; each dead one leaves the selection before Destroy so later loops never touch it.
        while (i < mob.Count)
        {
            if (mob[i].GetComponent<InvaderController>().isDead())
            {
                var currentInvader = mob[i];
                currentInvader.GetComponent<InvaderController>().Deselect();
                selectedInMob.Remove(currentInvader);
                mob.Remove(currentInvader);
                Destroy(currentInvader);   
            }
            else
            {
                i++;
            }
        }
    }

    private bool hasReachedEnd()
    {
        foreach (var invader in mob)
        {
            if (invader.GetComponent<InvaderController>().hasReachedEnd())
            {
                return true;
            }
        }
        return false;
    }
    
    public static class Utils
    {
        static Texture2D _whiteTexture;
        public static Texture2D WhiteTexture
        {
            get
            {
                // Built once on first use and cached in the static field; Unity's null check also
                // rebuilds it if the texture was destroyed.
                if (_whiteTexture == null)
                {
                    _whiteTexture = new Texture2D(1, 1);
                    _whiteTexture.SetPixel(0, 0, Color.white);
                    _whiteTexture.Apply();
                }

                return _whiteTexture;
            }
        }
        public static Rect GetScreenRect(Vector3 pos1, Vector3 pos2)
        {
            // Move origin from bottom left to top left
            pos1.y = Screen.height - pos1.y;
            pos2.y = Screen.height - pos2.y;
            // Calculate corners
            var topLeft = Vector3.Min(pos1, pos2);
            // Component-wise min and max let the drag go either way: from (300, 100) to (100, 200)
            // on a 600-pixel-high screen gives a rect from (100, 400) to (300, 500).
            var bottomRight = Vector3.Max(pos1, pos2);
            // Create Rect
            return Rect.MinMaxRect(topLeft.x, topLeft.y, bottomRight.x, bottomRight.y);
        }

        public static void DrawScreenRect(Rect rect, Color color)
        {
            GUI.color = color;
            GUI.DrawTexture(rect, WhiteTexture);
            GUI.color = Color.white;
        }

        public static void DrawScreenRectWithBorder(Rect rect, Color fillColor, Color borderColor, float borderWidth)
        {
            // The border is four strips, then the fill is drawn inset by borderWidth on each side.
            DrawScreenRect(new Rect(rect.xMin, rect.yMin, rect.width, borderWidth), borderColor);
            DrawScreenRect(new Rect(rect.xMin, rect.yMax - borderWidth, rect.width, borderWidth), borderColor);
            // Side strips start below the top strip and are two widths shorter, so no strip
            // overlaps another.
            DrawScreenRect(new Rect(rect.xMin, rect.yMin + borderWidth, borderWidth, rect.height - borderWidth * 2), borderColor);
            DrawScreenRect(new Rect(rect.xMax - borderWidth, rect.yMin + borderWidth, borderWidth, rect.height - borderWidth * 2), borderColor);
            DrawScreenRect(new Rect(rect.xMin + borderWidth, rect.yMin + borderWidth, rect.width - borderWidth * 2, rect.height - borderWidth * 2), fillColor);
        }

        public static Bounds GetViewportBounds(Vector3 pos1, Vector3 pos2)
        {
            var vp1 = Camera.main.ScreenToViewportPoint(pos1);
            var vp2 = Camera.main.ScreenToViewportPoint(pos2);
            var min = Vector3.Min(vp1, vp2);
            var max = Vector3.Max(vp1, vp2);
            // Viewport z is distance from the camera, so this depth range lets Contains accept
            // points between the near and far clip planes.
            min.z = Camera.main.nearClipPlane;
            max.z = Camera.main.farClipPlane;

            var bounds = new Bounds();
            bounds.SetMinMax(min, max);
            return bounds;
        }
    }
}
