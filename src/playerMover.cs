using UnityEngine;

public class playerMover : MonoBehaviour
{
    Animator anim;
    private Rigidbody2D rb;
    private Transform tf;

    bool isVelocityException = false;
    private Vector3 exceptionVelocity = new Vector3(0,0);
    private float xSpeed;
    public float defaultXSpeed;

    private bool gliding = false;
    public float glidingMass;

    //for islands
    public int collisionObjectRange = 0;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        tf = GetComponent<Transform>();
        anim = GetComponent<Animator>();

        xSpeed = defaultXSpeed;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        Vector2 velocity = rb.velocity;
        
        // Gliding starts only while in the air and only when touching below the top tenth of the
        // screen; it stays on until the player lands.
        if (Input.GetButton("Fire1") && Input.mousePosition.y <= Screen.height * 9/ 10 && anim.GetBool("onIsland") == false)//if touched and finger is above playerscreen then diping
        {
            gliding = true;
            anim.SetBool("gliding", true);
        }

        if (isVelocityException)//Only used a few times (falling down a lader)
        {
            velocity = exceptionVelocity;
        }
        else
        {
            if (gliding)//when player falls
            {
                // Gliding sets a fixed falling speed of glidingMass instead of letting the fall
                // speed up.
                velocity.y = -glidingMass;
            }
            velocity.x = xSpeed;
        }

        rb.velocity = velocity;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Counts every contact so overlapping islands keep onIsland set until the last one is
        // left.
        collisionObjectRange++;//for landing on even when two islands overlap
        if (collision.gameObject.CompareTag("island") || collision.gameObject.CompareTag("islandSpawnCollider"))//when player landed on island
        {
            // Landing does not reset gliding while an exception velocity or zero forward speed is
            // active.
            if (!isVelocityException && xSpeed != 0)//exceptino === ladder
            {
                gliding = false;
                anim.SetBool("gliding", false);
                anim.SetBool("onIsland", true);
            }
        }

        // Touching a spawn collider adds the next island at once.
        if (collision.gameObject.CompareTag("islandSpawnCollider"))//only used shortly the second landedon platform before it is destroyed 
        {
            GameControll.instance.SpawnRandomIsland(tf.position);
        }
    }

    public void SpawnIslandFromExtern()
    {
        GameControll.instance.SpawnRandomIsland(tf.position);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        collisionObjectRange--;//because when player leaves an island the other one u will be off the stuff after wont be executed
        // Clamped at 0, because the ladder also decrements the count.
        if (collisionObjectRange < 0)
        {
            collisionObjectRange = 0;
        }
        if (collision.gameObject.CompareTag("island") || collision.gameObject.CompareTag("islandSpawnCollider"))
        {
            if (collisionObjectRange == 0)//only turned off when player leaves all islands
            {
                anim.SetBool("onIsland", false);
            }
        }
    }

    /// <summary>
    /// With onlyX set, only the running speed changes and gravity still applies; otherwise the full
    /// velocity is locked.
    /// </summary>
    public void SetExceptionVelocity(Vector3 newVelocity, bool onlyX = false, bool onIsland = true, bool isGliding = false)//only used a few times (falling down a lader)
    {
        anim.SetBool("onIsland", onIsland);
        anim.SetBool("gliding", isGliding); 
        gliding = isGliding;//important so glidign component does not pull player down
        if (onlyX)//only set xSpeed
        {
            xSpeed = newVelocity[0];
            return;
        }

        isVelocityException = true;
        exceptionVelocity = newVelocity;
    }

    public void SetDefaultVelocity()
    {
        isVelocityException = false;
        exceptionVelocity = new Vector3(0, 0);
        xSpeed = defaultXSpeed;
    }

    public Vector3 getVelocity()
    {
        return rb.velocity;
    }
}
