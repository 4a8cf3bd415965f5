/*
 * If the player hits the bridge before landing on platform1, stops its horizontal speed and plays
 * the parent's opening animation.
 */
using UnityEngine;

public class Island5Bridge : MonoBehaviour
{
    public islandPlatform platform1;
    public islandPlatform platform2;
    playerMover player;
    public GameObject parent;

    // Start is called before the first frame update
    void Start()
    {
        player = GameControll.instance.player.GetComponent<playerMover>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("Player") && !platform1.landedOn)
        {
            player.SetExceptionVelocity(new Vector3(0,0), true, false, false);
            Animator animator = parent.GetComponent<Animator>();
            animator.Play("plat5open");
            // islandPlatform's OnDestroy then treats platform2 as never landed on, so removing it
            // as a spawn collider kills the player.
            platform2.landedOnBlockedOff = true;
        }
    }
}
