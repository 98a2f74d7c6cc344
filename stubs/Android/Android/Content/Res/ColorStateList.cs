// Stand-in for Android.Content.Res.ColorStateList: colours by view state; a view's tint keeps it (nothing is drawn).
namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }

        public int[][] States { get; }
        public int[] Colors { get; }

        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
    }
}
