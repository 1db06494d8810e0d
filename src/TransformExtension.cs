using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Sets the x of the world position.
    /// </summary>
    public static void SetX(this Transform t, float x)
    {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    public static void SetScaleXY(this Transform t, float x, float y)
    {
        t.localScale = new Vector3(x, y, t.localScale.z);
    }
}
