/*
 * Tests whether two axis-aligned boxes, each given by centre and full size, overlap; the
 * comparisons are strict, so boxes that only touch do not count.
 */
using UnityEngine;

namespace IXLELIO.Utils
{
    public class Util
    {
        public static bool OverlapBox(Vector2 pos1, Vector2 pos2, Vector2 size1, Vector2 size2)
        {
            if ((pos1.x - (size1.x / 2f)) < (pos2.x + (size2.x / 2f)) &&
            (pos1.x + (size1.x / 2f)) > (pos2.x - (size2.x / 2f)) &&
            (pos1.y + (size1.y / 2f)) > (pos2.y - (size2.y / 2f)) &&
            (pos1.y - (size1.y / 2f)) < (pos2.y + (size2.y / 2f)))
            {
                return true;
            }

            return false;
        }
    }
}
