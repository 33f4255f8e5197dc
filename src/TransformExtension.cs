/*
 * Pushes a car panel toward an enlarged, shifted layout when active, and back toward the origin at
 * normal scale when not. Each value is clamped only when it lies on the wrong side of its bound.
 */
using UnityEngine;

public static class TransformExtension
{
    public static void SetActiveCarPanel(this Transform panel, bool active)
    {
        if (!active)
        {
            Vector2 position = panel.localPosition;
            Vector2 scale = panel.localScale;

            // Example: position (-40, 35) and scale 1.35 become (0, 0) and 1; values already past
            // a bound stay.
            if (position.x < 0)
            {
                position.x = 0;
            }

            if (position.y > 0)
            {
                position.y = 0;
            }

            if (scale.x > 1)
            {
                scale.Set(1, 1);
            }

            panel.localPosition = position;
            panel.localScale = scale;
        }
        else
        {
            Vector2 position = panel.localPosition;
            Vector2 scale = panel.localScale;

            if (position.x > -40)
            {
                position.x = -40;
            }

            if (position.y < 35)
            {
                position.y = 35;
            }

            if (scale.x < 1.35f)
            {
                scale.Set(1.35f, 1.35f);
            }

            panel.localPosition = position;
            panel.localScale = scale;
        }
    }
}
