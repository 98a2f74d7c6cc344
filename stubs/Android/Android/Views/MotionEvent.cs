// Stand-in for Android.Views.MotionEvent and GestureDetector: a touch at a point (with the points of a move before it);
// MotionEvent.Obtain makes one for a caller that touches a view.
using System.Collections.Generic;

namespace Android.Views
{
    public abstract class InputEvent : Java.Lang.Object { }

    public class KeyEvent : InputEvent { }

    public sealed class MotionEvent : InputEvent
    {
        readonly float x, y;
        readonly List<(float X, float Y)> history;

        MotionEvent(MotionEventActions action, float x, float y, List<(float, float)> history)
        {
            Action = action;
            this.x = x;
            this.y = y;
            this.history = history ?? new List<(float, float)>();
        }

        public static MotionEvent Obtain(MotionEventActions action, float x, float y, params (float X, float Y)[] history) =>
            new MotionEvent(action, x, y, new List<(float, float)>(history));

        public MotionEventActions Action { get; }
        public int HistorySize => history.Count;

        public float GetX() => x;

        public float GetY() => y;

        public float GetHistoricalX(int pos) => history[pos].X;

        public float GetHistoricalY(int pos) => history[pos].Y;
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;

        public GestureDetector(IOnGestureListener listener) { this.listener = listener; }

        /// <summary>A down reaches OnDown, an up OnSingleTapUp, a move OnScroll by the distance from its last historical point.</summary>
        public bool OnTouchEvent(MotionEvent e) => e.Action switch
        {
            MotionEventActions.Down => listener.OnDown(e),
            MotionEventActions.Up => listener.OnSingleTapUp(e),
            MotionEventActions.Move when e.HistorySize > 0 => listener.OnScroll(null, e, e.GetHistoricalX(e.HistorySize - 1) - e.GetX(), e.GetHistoricalY(e.HistorySize - 1) - e.GetY()),
            _ => false,
        };

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }
}
