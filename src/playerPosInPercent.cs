using UnityEngine;

public class playerPosInPercent : MonoBehaviour
{
    private float displayHeight;
    private float displayWidth;

    public float PlayerXoffset;
    public float PlayerYoffset;

    Transform tf;

    // Start is called before the first frame update
    void Start()
    {
        displayHeight = Camera.main.orthographicSize * 2;
        displayWidth = Camera.main.aspect * displayHeight;

        tf = GetComponent<Transform>();
    }

    // Update is called once per frame moveobject after camera - sync problems happen when using in frame based update
    void LateUpdate()
    {
        // Offsets are fractions of the screen, 0.5 being centred; x is mirrored, and the scale is
        // one third of the screen size.
        tf.localPosition = new Vector3(-((PlayerXoffset - 0.5f) * displayWidth * 0.333f), (PlayerYoffset - 0.5f) * displayHeight * 0.333f);
    }
}
