using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameControll : MonoBehaviour
{
    //position for the island which will be spawned when player jumps off a island
    public float minSpawnX;
    public float maxSpawnX;
    public float SpawnY;


    public static GameControll instance;
    public Text scoreTxt;

    //player
    public GameObject player;
    playerMover playerScript;

    //highscore
    public GameObject HighscoreIsland;

    //countDown for ressuming from pause
    public Text countDownText;

    //you can only access some islands if you have a secific speed, currentscore is calculated with it
    public float displayedSpeed;

    //score
    int currentScore;
    public int currentHighScore;

    public List<GameObject> islandPrefabs = new List<GameObject>();

    public float displayHeight;
    public float displayWidth;

    bool highScoreIslandSpawned = false;

    /// <summary>
    /// Keeps one shared instance; a second controller destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        currentHighScore = SaveLoad.Load();

        // Visible world size: an orthographic size of 5 at a 16:9 aspect gives 10 units high and
        // about 17.8 wide.
        displayHeight = Camera.main.orthographicSize * 2;
        displayWidth = Camera.main.aspect * displayHeight;

        playerScript = player.GetComponent<playerMover>();
    }

    public void pause()
    {
        Time.timeScale = 0;
    }

    public void resume()
    {
        //time to check if player clicked on resume not with his finger
        Time.timeScale = 0.5f;
        StartCoroutine(wait(2));
    }
    IEnumerator wait(float waitTime)
    {
        // Realtime wait, because scaled time would stretch the delay to four seconds at half
        // speed.
        yield return new WaitForSecondsRealtime(waitTime);
        Time.timeScale = 1;

    }

    /// <summary>
    /// The best score is only written when the scene is torn down, for example on death or on
    /// reloading the menu.
    /// </summary>
    private void OnDestroy()
    {
        if(currentHighScore < currentScore)
        {
            SaveLoad.Save(currentScore);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // The score is the x position times displayedSpeed, so x = 40 at a speed of 2.5 reads "100
        // m".
        currentScore = (int)(player.transform.position.x * displayedSpeed);
        scoreTxt.text = currentScore.ToString() + " m";
        // Spawns the high score island once, when its x position (high score divided by
        // displayedSpeed) is within a screen width plus 3 units ahead of the player.
        if (player.transform.position.x + displayWidth + 3 > currentHighScore / displayedSpeed  && !highScoreIslandSpawned)
        {
            highScoreIslandSpawned = true;
            // Placed one and a half screen heights below the player so it appears as a lower
            // island.
            Instantiate(HighscoreIsland, new Vector3(currentHighScore / displayedSpeed, player.transform.position.y - displayHeight * 1.5f), Quaternion.identity);
        }
    }

    //when player dies the menu scene will be loaded
    public void PlayerDied()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("menu");
    }

    //function to spawn a random island from list so platform which will support player when jumping off is always availiable
    public void SpawnRandomIsland(Vector3 posPlayer)
    {
        if (islandPrefabs.Count > 0)
        {
            //position under player as starting point
            Vector3 posIsland = new Vector3(posPlayer[0] + Random.Range(minSpawnX, maxSpawnX), posPlayer[1] - displayHeight - SpawnY);
            //spawn every island randomly
            int rand = Random.Range(0, islandPrefabs.Count);
            GameObject islandPrefab = islandPrefabs[rand];
            //spawn islandPrefab
            Instantiate(islandPrefab, posIsland, Quaternion.identity);
        }
        else
        {
            Debug.Log("island Prefab not filled");
        }
    }

    public void SetPlayerExceptionVelocity(Vector3 newVelocity)
    {
        playerScript.SetExceptionVelocity(newVelocity, false, true, false);
    }

    public void SetPlayerDefaultVelocity()
    {
        playerScript.SetDefaultVelocity();
    }
}
