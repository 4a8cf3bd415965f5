using UnityEngine;

public class cloudScript : MonoBehaviour
{
    public float cloudDistance;
    public Transform cameraParent;
    Vector3 cameraLastPos;
    Transform tr;
    public Vector3 temp;

    // Start is called before the first frame update
    void Start()
    {
        tr = GetComponent<Transform>();
        cameraLastPos = cameraParent.position;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Moves by cloudDistance times the camera's movement since the last step; 1 keeps clouds
        // fixed on screen, 0 leaves them in place in the world.
        Vector3 posDif = cameraParent.position - cameraLastPos;
        tr.position += posDif * cloudDistance;
        cameraLastPos = cameraParent.position;

        temp = cameraParent.position - tr.position;
    }
}
