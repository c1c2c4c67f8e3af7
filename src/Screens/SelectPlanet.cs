/*
 * Each instance is one clickable planet on the level-select map, carrying its sprite, its aura, a
 * tap circle, an unlock cost and the name it is saved under. Each subclass fixes its own energy
 * cost and builds a new Scenario of its own kind when asked. Call the static Load before drawing
 * any locked planet, because the font and the question-mark scale it sets are used only in that
 * case. Update spins the planet, Draw paints it, and IsClicked does the tap test.
 */
using Faller_4.Scenarios;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Screens
{
    abstract class SelectPlanet
    {
        /// <summary>
        /// The origin puts the middle of the question-mark glyph on the planet centre.
        /// </summary>
        static private Vector2 questionOrigin = new Vector2(10.5f, 10.5f); static Color white = Color.White;
        static SpriteFont font;
        const string question = "?";
        /// <summary>
        /// Set by Load to 26 / 10.5, about 2.48, so the glyph is drawn roughly 2.5 times its font
        /// size.
        /// </summary>
        static float questionScale;

        Texture2D texture;
        Texture2D aura;
        Vector2 position;
        Vector2 origin;
        Vector2 auraOrigin;
        float rotation;
        float auraScale;

        Circle circ;
        Color color;

        bool enabled;

        public abstract Scenario GetScenario();

        int energyCost;

        string saveName;

        public static void Load()
        {
            font = Game1.game.PressStartFont;
            questionScale = 26 / questionOrigin.X;
        }

        public Vector2 Position
        {
            get { return position; }
        }

        public SelectPlanet(string name, Texture2D texture, Texture2D aura, Vector2 center, float radiusMinus, int energyCost, bool enabled)
        {
            saveName = name;
            this.energyCost = energyCost;
            this.enabled = enabled;

            this.aura = aura;
            this.texture = texture;
            // Both origins are texture centres, so the aura and the planet rotate and scale around
            // the same point.
            auraOrigin = new Vector2(aura.Width * 0.5f, aura.Height * 0.5f);

            position = center;

            rotation = Faller_4.Stuff.RandomRot();

            origin = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
            // The hit circle can be smaller than the sprite: radiusMinus is taken off half the
            // texture width.
            circ = new Circle(center, texture.Width * 0.5f - radiusMinus);

            // The aura size follows the shrunk diameter plus 20, divided by 164. For example, a
            // 100-pixel texture with radiusMinus 13 gives (100 - 26 + 20) / 164, about 0.57.
            auraScale = (texture.Width - radiusMinus - radiusMinus + 20) / 164f;

            // The tint is multiplied into both sprites, so a locked planet draws as a black
            // silhouette.
            if (enabled)
                color = Color.White;
            else
                color = Color.Black;
        }

        public void Update()
        {
            // The spin scales with frame time, so its speed does not depend on frame rate.
            rotation += 0.0006f * Game1.deltaTime;
        }

        public void Enable()
        {
            // Only the flag changes here; the tint is changed separately through SetDark.
            enabled = true;
        }

        public bool IsEnabled()
        {
            return enabled;
        }

        public void Draw(SpriteBatch batch)
        {
            // The aura is drawn first, beneath the planet, at a fixed rotation of 1 radian, so
            // only the planet itself spins.
            batch.Draw(aura, position, null, color, 1f, auraOrigin, auraScale, SpriteEffects.None, 0f);
            batch.Draw(texture, position, null, color, rotation, origin, 1f, SpriteEffects.None, 0f);
        
            // Locked planets also get a white question mark centred on them.
            if(!enabled)
                batch.DrawString(font, question, position, white, 0, questionOrigin, questionScale, SpriteEffects.None, 0);
        }

        public bool IsClicked()
        {
            // The tap is tested against the possibly shrunk circle, not against the full texture.
            return Input.IsPressed(circ);
        }

        public void SetDark(byte rgb)
        {
            // Only RGB is set, so the alpha of the current tint is kept.
            color.R = rgb;
            color.G = rgb;
            color.B = rgb;
        }
        
        public int GetEnergyCost()
        {
            return energyCost;
        }

        public string GetName()
        {
            return saveName;
        }
    }

    class EarthPlanet : SelectPlanet
    {
        /// <summary>
        /// Earth costs 0 energy to unlock.
        /// </summary>
        public EarthPlanet(string name, Texture2D texture, Texture2D aura, Vector2 center, float radiusMinus, bool enabled) : base(name, texture, aura, center, radiusMinus, 0, enabled) { }
        public override Scenario GetScenario()
        {
            return new Earth();
        }
    }

    class MemelandPlanet : SelectPlanet
    {
        /// <summary>
        /// Memeland costs 300 energy to unlock.
        /// </summary>
        public MemelandPlanet(string name, Texture2D texture, Texture2D aura, Vector2 center, float radiusMinus, bool enabled) : base(name, texture, aura, center, radiusMinus, 300, enabled) { }

        public override Scenario GetScenario()
        {
            return new MemeLand();
        }
    }

    class USAPlanet : SelectPlanet
    {
        /// <summary>
        /// USA costs 325 energy to unlock.
        /// </summary>
        public USAPlanet(string name, Texture2D texture, Texture2D aura, Vector2 center, float radiusMinus, bool enabled) : base(name, texture, aura, center, radiusMinus, 325, enabled) { }
        public override Scenario GetScenario()
        {
            return new USA();
        }
    }

    class DungeonPlanet : SelectPlanet
    {
        /// <summary>
        /// Dungeon costs 425 energy to unlock.
        /// </summary>
        public DungeonPlanet(string name, Texture2D texture, Texture2D aura, Vector2 center, float radiusMinus, bool enabled) : base(name, texture, aura, center, radiusMinus, 425, enabled) { }
        public override Scenario GetScenario()
        {
            return new DungeonQuest();
        }
    }

    class MarsPlanet : SelectPlanet
    {
        /// <summary>
        /// Mars costs 250 energy to unlock.
        /// </summary>
        public MarsPlanet(string name, Texture2D texture, Texture2D aura, Vector2 center, float radiusMinus, bool enabled) : base(name, texture, aura, center, radiusMinus, 250, enabled) { }
        public override Scenario GetScenario()
        {
            return new Mars();
        }
    }
}
