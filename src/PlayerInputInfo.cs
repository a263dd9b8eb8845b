using GameUI;
using UnityEngine;

public struct CurrentInputInfo
{
    public Vector3 position;
    private bool touching;

    public CurrentInputInfo(Vector3 position, bool touching)
    {
        this.position = position;
        this.touching = touching;
    }

    public bool TouchDetected()
    {
        return touching;
    }
}

/// <summary>
/// The input of the current input area: pressed or not, and where its first finger is.
/// </summary>
public static class PlayerInputInfo
{
    public static SimpleRepeatButton inputArea { get; set; }

    public static CurrentInputInfo inputInfo
    {
        get
        {
            if (inputArea == null || !inputArea.pressed)
            {
                return new CurrentInputInfo(Vector3.zero, false);
            }

            int finger = inputArea.fingerIds.Count > 0 ? inputArea.fingerIds[0] : -1;
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == finger)
                {
                    return new CurrentInputInfo(new Vector3(touch.position.x, touch.position.y, 0f), true);
                }
            }
            // A press without a touch comes from the mouse.
            return new CurrentInputInfo(Input.mousePosition, true);
        }
    }
}

public static class Vector3XYExtension
{
    public static Vector2 XY(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }
}
