/*
 * Computes where a UI element should sit relative to a rect for a given MoveDirection.Move, such
 * as an edge, corner or center. When the target has a Canvas, the root canvas's rect is measured;
 * otherwise the target's own rect is used. z always comes from the start position.
 */
using UnityEngine;

public static class StaticAlnozaAnimation
{
    public static Vector3 GetTargetPosition(RectTransform target, Vector3 startPosition, MoveDirection.Move moveDirection)
    {
        Canvas canvas;
        Rect rect;
        if (target.GetComponent<Canvas>() != null)
        {
            canvas = target.GetComponent<Canvas>().rootCanvas;
            rect = canvas.GetComponent<RectTransform>().rect;
        }
        else
        {
            rect = target.rect;
        }

        //設定半邊長度
        float halfWidth = rect.width / 2 + target.rect.width * target.pivot.x;
        // Like halfWidth above, this is half the measured rect plus the target's size scaled by
        // its pivot. Example: a 400 × 300 target with pivot (0.5, 0.5) and no Canvas gives 200 +
        // 200 = 400 and 150 + 150 = 300, so Left returns (-400, start y, start z).
        float halfHeight = rect.height / 2 + target.rect.height * target.pivot.y;

        switch (moveDirection)
        {
            // The plain sides keep the start position's other axis, while the corner, center and
            // middle cases set it to zero.
            case MoveDirection.Move.Left:
                return new Vector3(-halfWidth, startPosition.y, startPosition.z);
            case MoveDirection.Move.Right:
                return new Vector3(halfWidth, startPosition.y, startPosition.z);
            case MoveDirection.Move.Top:
                return new Vector3(startPosition.x, halfHeight, startPosition.z);
            case MoveDirection.Move.Bottom:
                return new Vector3(startPosition.x, -halfHeight, startPosition.z);
            case MoveDirection.Move.TopLeft:
                return new Vector3(-halfWidth, halfHeight, startPosition.z);
            case MoveDirection.Move.TopCenter:
                return new Vector3(0f, halfHeight, startPosition.z);
            case MoveDirection.Move.TopRight:
                return new Vector3(halfWidth, halfHeight, startPosition.z);
            case MoveDirection.Move.MiddleLeft:
                return new Vector3(-halfWidth, 0f, startPosition.z);
            case MoveDirection.Move.MiddleCenter:
                return new Vector3(0f, 0f, startPosition.z);
            case MoveDirection.Move.MiddleRight:
                return new Vector3(halfWidth, 0f, startPosition.z);
            case MoveDirection.Move.BottomLeft:
                return new Vector3(-halfWidth, -halfHeight, startPosition.z);
            case MoveDirection.Move.BottomCenter:
                return new Vector3(0f, -halfHeight, startPosition.z);
            case MoveDirection.Move.BottomRight:
                return new Vector3(halfWidth, -halfHeight, startPosition.z);
            default:
                return Vector3.zero;
        }
    }
}
