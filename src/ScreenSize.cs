/*
 * Gives the visible world height and width of the main camera by doubling the viewport's top-right
 * corner, which equals the full span only when the camera is centred on the world origin.
 */
using UnityEngine;


public class ScreenSize
{

    public static float GetScreenToWorldHeight {
        get 
        {
            Vector2 topRightCorner = new Vector2(1, 1);
            Vector2 edgeVector = Camera.main.ViewportToWorldPoint(topRightCorner);
            return edgeVector.y * 2;
        }
    }

    public static float GetScreenToWorldWidth {
        get 
        {
            Vector2 topRightCorner = new Vector2(1, 1);
            Vector2 edgeVector = Camera.main.ViewportToWorldPoint(topRightCorner);
            return edgeVector.x * 2;
        }
    }

}
