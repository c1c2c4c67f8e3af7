/*
 * Base for each screen: subclasses supply Update and Draw, can react to opening and closing, and
 * get the game transform through Resize.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Screens
{
    public abstract class Screen
    {
        protected static Game1 game = Game1.game;
        protected static Color white = Color.White;

        /// <summary>
        /// Stays all-zero until Resize runs.
        /// </summary>
        protected Matrix transformScale;

        public abstract void Update();
        public abstract void Draw(SpriteBatch batch);

        public virtual void Resize()
        {
            transformScale = Game1.game.transform;
        }

        public virtual void OnOpen() { }
        public virtual void OnClose() { }
    }
}
