using UnityEngine;

public class islandPlatform : MonoBehaviour
{
    public bool landedOn = false;
    public bool landedOnBlockedOff = false;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            landedOn = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            landedOn = true;
        }
    }

    /// <summary>
    /// When a spawn collider is destroyed without the player ever landing on it, that counts as
    /// falling off, and the player dies; the scene's unloading does not.
    /// </summary>
    private void OnDestroy()
    {
        //check if island was supporting player when diping, if no player died
        if (landedOnBlockedOff)
        {
            // A blocked-off platform counts as never landed on, so destroying it ends the run.
            landedOn = false;
        }
        if (!landedOn && gameObject.CompareTag("islandSpawnCollider") && gameObject.scene.isLoaded)
        {
            GameControll.instance.PlayerDied();
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))//when Player leaves firstInWay block the next island will be spawned
        {
            playerMover player = collision.gameObject.GetComponent<playerMover>();
            player.SpawnIslandFromExtern();
        }
    }
}
