using UnityEngine;

/// <summary>
/// A ladder island that drops the player straight through its platform.
/// </summary>
public class Island3Ladder : MonoBehaviour
{
    public Collider2D platform;
    playerMover player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameControll.instance.player.GetComponent<playerMover>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            // Stops all motion so the player falls straight down; gravity is not applied while the
            // exception velocity is active.
            player.SetExceptionVelocity(Vector3.zero, true, false, false);
            // Offsets the collision count that the platform was holding, so onIsland can clear
            // after it is disabled.
            player.collisionObjectRange--;
            platform.enabled = false;//disable platform so player will fall down
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any object leaving the trigger restores normal running.
        player.SetDefaultVelocity();
    }
}
