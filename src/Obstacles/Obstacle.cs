/*
 * Defines the base type for obstacles and the container that owns them. ObstacleArray.Add gives an
 * obstacle its container and level. Each frame, UpdateObstacles updates every obstacle and lets
 * CheckDead queue the ones past the camera threshold. Queued obstacles are removed only after the
 * loop, because removing from a List inside foreach throws. CheckCollision reports the first
 * obstacle hit to Mission and then to the obstacle itself.
 */
using Faller_4.Missions;
using Faller_4.Obstacles.Dungeon;
using Faller_4.Particles;
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Faller_4.Obstacles {
	public abstract class Obstacle {
		protected Vector2 position;
		private ObstacleArray array;
		protected Level level;
		protected static Color white = Color.White;

		public enum ObsType {
			Cow,
			Satellite,
			Astronaut,
			Train,
			Ship,
			Doge,
			AC,
			Gun,
			DungeonMob
		}

		public abstract void Draw(SpriteBatch batch);
		public abstract bool Collides(Player player);
		public abstract ObsType GetObstacleType();
		/// <summary>
		/// Loads the shared assets of every concrete obstacle; the shown constructors read these
		/// statics, so this must run before any of them is built.
		/// </summary>
		public static void Load(ContentManager Content) {
			Cow.Load1(Content);
			Satellite.Load1(Content);
			//Dungeon
			Zombie.Load1(Content);
			Skeleton.Load1(Content);
			Troll.Load1(Content);

			Ship.Load1(Content);
			Doge.Load1(Content);
			Astronaut.Load1(Content);
			Train.Load1(Content);
			Gun1.Load1(Content);
			Gun2.Load1(Content);
			AC.Load1(Content);
			Satellite2.Load1(Content);
		}

		public virtual void OnCollide() { }
		public virtual void Update() { }
		public virtual void CheckDead(float lowerThanCamY) {
			// An obstacle whose y is smaller than the threshold is queued for removal.
			if(position.Y < lowerThanCamY)
				GetRekkt();
		}
		public void SetArray(ObstacleArray arr) { array = arr; }
		/// <summary>
		/// Needs SetArray first (done by ObstacleArray.Add), or array is null.
		/// </summary>
		public virtual void GetRekkt() { array.Remove(this); }
		public virtual void SetLevel(Level belongTo) { level = belongTo; }
	}
	public class ObstacleArray {
		List<Obstacle> array;
		List<Obstacle> remove;
		Level belongTo;

		public ObstacleArray(Level belongTo) {
			array = new List<Obstacle>();
			remove = new List<Obstacle>();
			this.belongTo = belongTo;
		}
		public void DrawObstacles(SpriteBatch batch) {
			foreach(Obstacle i in array)
				i.Draw(batch);
		}
		public void UpdateObstacles(float camY) {
			foreach(Obstacle i in array) {
				i.Update();
				i.CheckDead(camY);
			}

			foreach(Obstacle i in remove)
				array.Remove(i);
			remove.Clear();
		}
		/// <summary>
		/// Handles at most one obstacle per call, the first in list order. The shown OnCollide
		/// methods call GetRekkt, so a hit also reaches Mission.OnObstacleEvade.
		/// </summary>
		public bool CheckCollision(Player player) {
			foreach(Obstacle i in array) {
				if(i.Collides(player)) {
					Mission.OnCollide(i);
					i.OnCollide();
					return true;
				}
			}
			return false;
		}
		public void Add(Obstacle obstacle) {
			obstacle.SetArray(this);
			obstacle.SetLevel(belongTo);
			array.Add(obstacle);
		}
		public void Remove(Obstacle obstacle) {
			// Calling this twice before the next update queues and reports the obstacle twice; the
			// second List.Remove just returns false.
			remove.Add(obstacle);
			Mission.OnObstacleEvade(obstacle);
		}
	}
}
