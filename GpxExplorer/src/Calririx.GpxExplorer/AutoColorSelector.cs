/*
 * Hands out colors from a fixed palette of ten in turn, wrapping back to the start after the last,
 * with one position shared by all callers.
 */
using System.Windows.Media;

namespace Calririx.GpxExplorer {
    public static class AutoColorSelector {
        private static Color[] colors = new Color[] {
            Colors.Crimson,
            Colors.RoyalBlue,
            Colors.YellowGreen,
            Colors.Violet,
            Colors.Gray,
            Colors.Aqua,
            Colors.RosyBrown,
            Colors.OliveDrab,
            Colors.Tomato,
            Colors.SlateGray
        };

        private static int index = 0;

        public static Color GetNextColor() {
            // The index moves before it is read, so the first call returns RoyalBlue, not Crimson,
            // and the tenth call wraps to index 0 and returns Crimson.
            index++;
            
            if(index >= colors.Length)
                index = 0;
            return colors[index];
        }
    }
}
