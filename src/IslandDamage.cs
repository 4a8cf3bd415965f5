/*
 * Touching this trigger counts as death and sends the game back to the menu scene.
 */
using UnityEngine;

public class IslandDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            GameControll.instance.PlayerDied();
        }
    }
}
