/*
 * Each frame keeps the camera at a fixed height and distance from the ball. Once the ball passes
 * the negated stop point, it holds the last followed position.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    [SerializeField]
    private Ball ball;
    [SerializeField]
    private float cameraStopPoint;
    [SerializeField]
    private float offsetY = 100f;
    [SerializeField]
    private float offsetZ = 625f;
    private Vector3 cameraPos;

    private void Update()
    {
        if (ball.transform.position.z + offsetZ >= -cameraStopPoint)
        {
            gameObject.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y + offsetY,
                ball.transform.position.z + offsetZ);
            cameraPos = gameObject.transform.position;
        }
        else
            gameObject.transform.position = cameraPos;
    }
}
