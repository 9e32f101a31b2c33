/*
 * Every physics step, scales and places a wall along one screen edge, so it follows resolution and
 * camera changes. Even WallType values get a tall, 2-unit-wide scale and odd ones a wide,
 * 2-unit-tall scale. The switch picks that edge's midpoint in screen space, converts it to world
 * space at depth 10 and shifts it one unit outward.
 */
using UnityEngine;

public class WallPositioner : MonoBehaviour
{
    public WallType wallType;

    void FixedUpdate()
    {
        Vector3 center = Vector3.zero;
        int xy = (int)wallType % 2;
        Vector3 scale = Vector3.zero;

        Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));

        Vector3 padding = Vector3.zero;
        if (xy == 0)
        {
            // With the screen's top-right corner at world y 5, the height is 5 * 2 + 2 = 12, which
            // reaches one unit past each end when the camera is centred at y 0.
            scale = new Vector3(2, (screenPos.y * 2) + 2, 1);
        }
        else if (xy == 1)
        {
            scale = new Vector3((screenPos.x * 2) + 2, 2, 1);
        }


        switch (wallType)
        {
            case WallType.Top:
                center = new Vector3(Screen.width / 2f, 0, 0);
                padding.y--;
                break;
            case WallType.Left:
                center = new Vector3(0, Screen.height / 2f, 0);
                padding.x--;
                break;
            case WallType.Right:
                center = new Vector3(Screen.width, Screen.height / 2f, 0);
                padding.x++;
                break;
            case WallType.Bottom:
                center = new Vector3(Screen.width / 2f, Screen.height, 0);
                padding.y++;
                break;
        }

        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(center.x, center.y, 10)) + padding;
        transform.localScale = scale;
    }
}
