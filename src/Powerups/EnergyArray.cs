/*
 * Holds the active energy pickups and defers their removal. Energy.Remove is called while the list
 * is being enumerated, so removals are queued and then purged in UpdateEnergy between the
 * off-screen check and the per-pickup update. Removals queued during update or collision wait
 * until the next UpdateEnergy.
 */
using Faller_4.Players;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Screens;

namespace Faller_4.Powerups {
	public class EnergyArray {
		private List<Energy> array, remove;
		private LevelScreen screen;

		public EnergyArray(LevelScreen levelScreen) {
			screen = levelScreen;
			array = new List<Energy>();
			remove = new List<Energy>();
		}

		public void UpdateEnergy(float lowCamY) {
			foreach (Energy energy in array) {
				energy.CheckDead(lowCamY);
			}
			foreach (Energy energy in remove) {
				array.Remove(energy);
			}
			remove.Clear();

			foreach (Energy energy in array) {
				energy.Update();
			}
		}

		public void DrawEnergy(SpriteBatch batch) {
			foreach (Energy energy in array) {
				energy.Draw(batch);
			}
		}

		public void CheckCollision(Player player) {
			foreach (Energy energy in array) {
				energy.CheckCollision(player);
			}
		}

		public void AddEnergy(Energy e) {
			// Links the pickup back to this array so it can queue its own removal.
			e.SetArray(this, screen);
			array.Add(e);
		}

		public void Remove(Energy e) {
			remove.Add(e);
		}
	}
}
