/*
 * A value-type circle for hit tests: it holds a center and a radius and checks overlap with
 * another circle, with a rectangle, or with a point.
 */
using System;
using Microsoft.Xna.Framework;

namespace Faller_4{
	public struct Circle{
		private Vector2 center;
		private float radius;
		
		public float X{ get{ return center.X; } set{ center.X = value; } }
		public float Y{ get{ return center.Y; } set{ center.Y = value; } }
		
		public Circle(Vector2 center, float radius){ this.center = center; this.radius = radius; }
		public bool Collides(Circle circle){
			float x = center.X - circle.X;
			float y = center.Y - circle.Y;
			float rad = radius + circle.radius;
			// Squared distances are compared, so no square root is needed, and circles that
			// exactly touch do not count as colliding.
			return rad * rad > x * x + y * y;
		}
		public bool Collides(Rectangle rect){
			// Clamping the center into the rectangle gives the rectangle's nearest point. For
			// example, a center x of 10 with the rectangle spanning 0..4 clamps to 4, so x = 6.
			float x = center.X - Math.Max(rect.X, Math.Min(center.X, rect.Right));
			float y = center.Y - Math.Max(rect.Y, Math.Min(center.Y, rect.Bottom));
			return x * x + y * y < radius * radius;
		}
		public void SetRadius(float val){
			radius = val;
		}
		public bool Contains(float point_x, float point_y){
			point_x -= center.X;
			point_x *= point_x;
			point_y -= center.Y;
			point_y *= point_y;
			return Math.Sqrt(point_x + point_y) < this.radius;
		}
	}
}
