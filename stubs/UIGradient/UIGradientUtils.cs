// Stand-in for the third-party UIGradient helper (UIGradientUtils and Matrix2x3), written from its
// one caller, UITextGradient: the library is not on these machines.
using System;
using UnityEngine;

/// <summary>A 2x3 affine matrix: a 2x2 linear part and a translation.</summary>
public struct Matrix2x3
{
    public float m00, m01, m02, m10, m11, m12;

    public Matrix2x3(float m00, float m01, float m02, float m10, float m11, float m12)
    {
        this.m00 = m00; this.m01 = m01; this.m02 = m02;
        this.m10 = m10; this.m11 = m11; this.m12 = m12;
    }

    public static Vector2 operator *(Matrix2x3 m, Vector2 v) =>
        new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
}

public static class UIGradientUtils
{
    /// <summary>The unit quad's corners in a glyph's vertex order: top-left, top-right,
    /// bottom-right, bottom-left.</summary>
    public static readonly Vector2[] VerticePositions = { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) };

    /// <summary>The gradient's direction: angle 0 points up, 180 down.</summary>
    public static Vector2 RotationDir(float angle)
    {
        double radians = angle * Math.PI / 180;
        return new Vector2((float)Math.Sin(radians), (float)Math.Cos(radians));
    }

    /// <summary>Maps a point of rect to gradient coordinates: y runs 0 to 1 along dir across the
    /// rect, x the same across it.</summary>
    public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
    {
        Vector2 across = new Vector2(dir.y, -dir.x), c = rect.center;
        float alongSpan = Math.Abs(rect.width * dir.x) + Math.Abs(rect.height * dir.y);
        float acrossSpan = Math.Abs(rect.width * across.x) + Math.Abs(rect.height * across.y);
        return new Matrix2x3(
            across.x / acrossSpan, across.y / acrossSpan, 0.5f - (c.x * across.x + c.y * across.y) / acrossSpan,
            dir.x / alongSpan, dir.y / alongSpan, 0.5f - (c.x * dir.x + c.y * dir.y) / alongSpan);
    }
}
