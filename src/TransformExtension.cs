using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Moves the car panel between a normal layout and a zoomed one, clamping only values that lie
    /// on the wrong side of the target.
    /// </summary>
    public static void SetActiveCarPanel(this Transform panel, bool active)
    {
        // Closing clamps the panel back to x >= 0, y <= 0 and at most unit scale.
        if (!active)
        {
            Vector2 transl = panel.localPosition;
            Vector2 trans = panel.localScale;

            if (transl.x < 0)
            {
                transl.x = 0;
            }

            if (transl.y > 0)
            {
                transl.y = 0;
            }

            // Only x is checked, but both axes are reset to 1.
            if (trans.x > 1)
            {
                trans.Set(1, 1);
            }

            panel.localPosition = transl;
            panel.localScale = trans;
        }
        else
        {
            // Opening shifts the panel to at most x = -40, at least y = 35, and scales it to at
            // least 1.35.
            Vector2 transl = panel.localPosition;
            Vector2 trans = panel.localScale;

            if (transl.x > -40)
            {
                transl.x = -40;
            }

            if (transl.y < 35)
            {
                transl.y = 35;
            }

            if (trans.x < 1.35f)
            {
                trans.Set(1.35f, 1.35f);
            }

            panel.localPosition = transl;
            panel.localScale = trans;
        }
    }
}
