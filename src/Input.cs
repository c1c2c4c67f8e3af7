/*
 * Wraps touch and accelerometer input. Update must run once per frame before any query, because it
 * rotates the previous and current touch snapshots that the press tests compare. A touch counts as
 * a fresh press only when its id is absent from the previous snapshot. Positions are multiplied by
 * scale to turn screen pixels into game units, and the camera-aware tests add camY to reach world
 * coordinates.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Faller_4{
	internal static class Input{
		private static float scale = 1;
		private static float camY = 0;
		private static TouchCollection ts, oldts;
		private static int pointer;

		/// <summary>
		/// Baseline X reading taken by CalibrateAccX; AccX subtracts it so the tilt at calibration
		/// time reads as zero.
		/// </summary>
		private static float accXMinus = 0;
		private static Microsoft.Devices.Sensors.Accelerometer accel = new Microsoft.Devices.Sensors.Accelerometer();


		public static void Update(){
			oldts = ts;
			ts = TouchPanel.GetState();
		}
		public static void SetCameraY(float value){
			camY = value;
		}
		public static bool IsTouched{ get{ return ts.Count > 0; } }
		public static bool JustTouched{
			get{
				// True only on the frame when touches go from none to at least one. Reading it
				// also records the first touch's id for GetJustTouchedPointer.
				bool y = ts.Count > 0 && oldts.Count < 1;

				if (y){
					pointer = ts[0].Id;
				}
				return y;
			}
		}
		/// <summary>
		/// Returns the id recorded by JustTouched or by a rectangle press; if that touch is gone,
		/// the position comes back as zero.
		/// </summary>
		public static int GetJustTouchedPointer(out Vector2 position){
			TouchLocation location;
			bool result = ts.FindById(pointer, out location);
			position = result ? location.Position * scale : Vector2.Zero;


			return pointer;
		}
		public static bool DoesPointerExist(int pointer, out Vector2 position){
			TouchLocation location;
			bool result = ts.FindById(pointer, out location);
			position = result ? location.Position * scale : Vector2.Zero;

			return result;
		}
		public static bool IsPressed(Rectangle rect){
			for(int i = 0; i < ts.Count; i++){
				// Worked example: with scale 0.5, touch y 400 and camY 100, the world y is 400 *
				// 0.5 + 100 = 300.
				if (rect.Contains(new Vector2(ts[i].Position.X * scale, ts[i].Position.Y * scale + camY))){
					TouchLocation touch;
					if (!oldts.FindById(ts[i].Id, out touch)){
						pointer = ts[i].Id;
						return true;
					}
				}
			}
			return false;
		}
		public static bool IsPressed(Circle circ){
			for(int i = 0; i < ts.Count; i++){
				if (circ.Contains(ts[i].Position.X * scale, ts[i].Position.Y * scale + camY)){
					TouchLocation touch;
					if (!oldts.FindById(ts[i].Id, out touch)){
						return true;
					}
				}
			}
			return false;
		}
		public static bool IsPressedNoCam(Rectangle rect){
			for(int i = 0; i < ts.Count; i++){
				if (rect.Contains(new Vector2(ts[i].Position.X * scale, ts[i].Position.Y * scale))){
					TouchLocation touch;
					if (!oldts.FindById(ts[i].Id, out touch)){
						pointer = ts[i].Id;
						return true;
					}
				}
			}
			return false;
		}
		
		public static void StartAcc(){ accel.Start();	}
		public static void StopAcc(){ if (accel.State == Microsoft.Devices.Sensors.SensorState.Ready) accel.Stop(); }
		public static void CalibrateAccX(){ accXMinus = accel.CurrentValue.Acceleration.X;	}
		
		public static float AccX(){ return accel.CurrentValue.Acceleration.X - accXMinus;	}
		public static float AccY(){ return accel.CurrentValue.Acceleration.Y; }
		public static float AccZ(){ return accel.CurrentValue.Acceleration.Z; }
		
		/// <summary>
		/// Stores the inverse of the render scale. A 1080-pixel-wide buffer over 216 game units
		/// gives a scale of 5, so touches are multiplied by 0.2.
		/// </summary>
		public static void Resize(float newScale){ scale = 1f / newScale; }
	}
}
