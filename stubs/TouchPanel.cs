// Stand-in for the phone's touchscreen (MonoGame's desktop TouchPanel never reports a touch): the
// mouse's left button is one finger, in window pixels; a test's own call can press and release it.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Faller_4
{
    public static class TouchPanel
    {
        static int id;
        static bool wasDown;
        static Vector2? testTouch;

        public static TouchCollection GetState()
        {
            MouseState mouse = Mouse.GetState();
            bool down = testTouch.HasValue || mouse.LeftButton == ButtonState.Pressed;
            if (!down)
            {
                wasDown = false;
                return new TouchCollection(new TouchLocation[0]);
            }
            if (!wasDown) id++;
            TouchLocationState state = wasDown ? TouchLocationState.Moved : TouchLocationState.Pressed;
            wasDown = true;
            return new TouchCollection(new[] { new TouchLocation(id, state, testTouch ?? new Vector2(mouse.X, mouse.Y)) });
        }

        /// <summary> Puts the finger down at (or drags it to) a point in window pixels. </summary>
        public static void Press(Vector2 position) { testTouch = position; }

        public static void Release() { testTouch = null; }
    }
}
