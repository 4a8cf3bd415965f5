using UnityEngine;

public class DestroyWhenLeaving : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // Removes islands and spawn colliders once they leave this trigger, so passed islands do
        // not pile up.
        if (collision.CompareTag("island") || collision.CompareTag("islandSpawnCollider"))
        {
            Destroy(collision.gameObject);
        }
    }
}
