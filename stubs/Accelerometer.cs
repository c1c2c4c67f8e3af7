// Stand-in for the phone's accelerometer: the arrow keys tilt it (left/right for X, up/down for Y),
// and a test's own call can set a tilt.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Devices.Sensors
{
    public enum SensorState { Ready, Disabled }

    public struct AccelerometerReading
    {
        public Vector3 Acceleration { get; set; }
    }

    public class Accelerometer
    {
        const float keyTilt = 0.3f;

        public static Vector2 TestTilt;

        public SensorState State { get; private set; } = SensorState.Disabled;

        public void Start() { State = SensorState.Ready; }

        public void Stop() { State = SensorState.Disabled; }

        public AccelerometerReading CurrentValue
        {
            get
            {
                KeyboardState keys = Keyboard.GetState();
                // Tilting the right edge down reads as negative X, as on the phone.
                float x = (keys.IsKeyDown(Keys.Left) ? keyTilt : 0) - (keys.IsKeyDown(Keys.Right) ? keyTilt : 0);
                float y = (keys.IsKeyDown(Keys.Up) ? keyTilt : 0) - (keys.IsKeyDown(Keys.Down) ? keyTilt : 0);
                return new AccelerometerReading { Acceleration = new Vector3(x + TestTilt.X, y + TestTilt.Y, -1) };
            }
        }
    }
}
