/*
 * Zooms the orthographic camera with the scroll wheel inside fixed size bounds, shifting its local
 * position as the size changes.
 */
using UnityEngine;

public class zoomInGame : MonoBehaviour
{
    Camera cmr;
    Transform tf;

    public float currentZoom;
    public float zoomFactor;
    public float maxZoom;
    public float minZoom;
    public float yQuotient;

    // Start is called before the first frame update
    void Start()
    {
        cmr = GetComponent<Camera>();
        tf = GetComponent<Transform>();

        currentZoom = minZoom;
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolling up lowers the size, which zooms in.
        currentZoom += -Input.GetAxis("Mouse ScrollWheel") * zoomFactor;

        // maxZoom is the lower size bound and minZoom the upper one; holding the right mouse
        // button snaps back to minZoom.
        if (currentZoom < maxZoom)
        {
            currentZoom = maxZoom;
        }
        else if (currentZoom > minZoom || Input.GetMouseButton(1))
        {
            currentZoom = minZoom;
        }
        cmr.orthographicSize = currentZoom;
        // Since currentZoom never exceeds minZoom, the offset is zero at minZoom; for example
        // minZoom 5, currentZoom 3 and yQuotient 2 give (-1, 2, -10).
        tf.localPosition = new Vector3((currentZoom - minZoom) / 2, -((currentZoom - minZoom) / 2) * yQuotient, -10);
    }
}
