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

            Vector2 position;
            PointerPosition(inputArea.fingerIds[0], out position);
            return new CurrentInputInfo(position, true);
        }
    }

    /// <summary>
    /// Where a pointer that is down on an area is: its touch. False when the touch is not seen
    /// this frame.
    /// </summary>
    internal static bool PointerPosition(int pointerId, out Vector2 position)
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == pointerId)
            {
                position = touch.position;
                return true;
            }
        }
        position = Vector2.zero;
        return false;
    }
}

public static class Vector3XYExtension
{
    public static Vector2 XY(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }
}
