/*
 * Places a given number of points evenly on a circle of the given radius, then shifts them all to
 * the given centre.
 */
using UnityEngine;

namespace ColorRandomizerNamespace
{
    public class MathHelper : MonoBehaviour
    {
        //begins from the top of the circle and goes clock wise
        public static Vector2[] CalcCirclePoints(int pointCount, float radius, Vector2 midPoint)
        {
            float angle = 0;
            // The first point sits one step of 360/pointCount degrees before 270; with 4 points
            // the angles are 180, 270, 360 and 450, giving offsets (-r,0), (0,-r), (r,0), (0,r).
            float startAngle = 270 - (360f / pointCount);
            Vector2[] points = new Vector2[pointCount];

            for (int i = 0; i < pointCount; i++)
            {
                angle = i * (360f / pointCount);
                angle += startAngle;
                float x = radius * Mathf.Cos(Mathf.Deg2Rad * angle);
                float y = radius * Mathf.Sin(Mathf.Deg2Rad * angle);
                points[i] = new Vector2(x, y);
            }

            for (int i = 0; i < pointCount; i++)
            {
                points[i] += midPoint;
            }

            return points;
        }
    }
}
