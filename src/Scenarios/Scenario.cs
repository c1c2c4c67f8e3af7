/*
 * Base for every scenario. Static Load loads the shared aura, default song and fire sound, then
 * calls each scenario's Load1; it must run before any scenario is built. Subclass constructors
 * fill the protected fields, which the read-only properties expose. SetLevel stores the level and
 * the screen transform, so it has to come before hooks that use level. The virtual hooks (open,
 * start, pause, unpause, quit, collisions, Update, DrawBackground) are empty here, and each
 * scenario overrides the ones it needs.
 */
using Faller_4.Particles;
using Faller_4.Spawner;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Faller_4.Scenarios
{
    public abstract class Scenario
    {
        /// <summary>
        /// Subclass constructors assign this as their aura, which is one reason Load must run
        /// first.
        /// </summary>
        protected static Texture2D DefaultAura;
        protected static Song DefaultSong;
        public static SoundEffect fireSoundEffect;
        /// <summary>
        /// Defaults that a subclass keeps unless its constructor changes them. Earth and USA raise
        /// tapHeight; MemeLand keeps 60.
        /// </summary>
        protected int tapHeight = 60;
        protected float minEnergy = 0.7f;

        protected Players.Player player;

        protected Texture2D wall;
        protected Texture2D wallRigth;

        protected Texture2D planet;
        protected Texture2D aura;
        protected Texture2D planetDestroyed;

        protected Spawner.Spawner spawner;

        protected int height;
        protected int collisionPoint;

        protected Color lightColor;
        protected Color darkColor;

        protected Level level;
        protected Matrix scaleTransform;

        /// <summary>
        /// Order matters: the shared statics come first, then each Load1 call.
        /// </summary>
        public static void Load(ContentManager Content)
        {
            DefaultAura = Content.Load<Texture2D>("Level/Aura");
            DefaultSong = Content.Load<Song>("Sounds/Music/tookatimemachine");
            fireSoundEffect = Content.Load<SoundEffect>("Sounds/SFX/fire_burning");
            Earth.Load1(Content);
            MemeLand.Load1(Content);
            USA.Load1(Content);
            DungeonQuest.Load1(Content);
            Mars.Load1(Content);
        }

        /// <summary>
        /// Example: with Stuff.ThirdDifficulty at 1, the height is 3500 plus RandomInt(1000). At
        /// 0.5 it is 1750 plus RandomInt(500). Casting to int truncates both parts.
        /// </summary>
        protected static int GetDefaultDifficultyHeight()
        {
            return (int)(3500f * Stuff.ThirdDifficulty) + Stuff.RandomInt((int)(1000f * Stuff.ThirdDifficulty));
        }
        /// <summary>
        /// With Difficulty and multiplier both 1, the height is 4000 plus RandomInt(2833). It also
        /// writes the result into the window title.
        /// </summary>
        protected static int GetDefaultDifficultyHeight(float multiplier)
        {
            int h= (int)(4000f * Stuff.Difficulty * multiplier) + Stuff.RandomInt((int)(2833f * Stuff.Difficulty * multiplier));
            Game1.game.Window.Title = "Height=" + h;
            return h;
        }

        /// <summary>
        /// Matrix is a struct, so scaleTransform is a copy. Later changes to Game1.game.transform
        /// are not seen until SetLevel runs again.
        /// </summary>
        public virtual void SetLevel(Level level)
        {
            this.level = level;
            this.scaleTransform = Game1.game.transform;
        }

        public Texture2D Wall
        {
            get
            {
                return wall;
            }
        }
        public Texture2D WallRigth
        {
            get
            {
                return wallRigth;
            }
        }
        public Texture2D Planet
        {
            get
            {
                return planet;
            }
        }
        public Texture2D PlanetDestroyed
        {
            get
            {
                return planetDestroyed;
            }
        }
        public Texture2D Aura
        {
            get
            {
                return aura;
            }
        }
        public Players.Player Player
        {
            get
            {
                return player;
            }
        }
        public Spawner.Spawner Spawner
        {
            get
            {
                return spawner;
            }
        }
        public int Height
        {
            get
            {
                return height;
            }
        }
        public int TapHeight
        {
            get
            {
                return tapHeight;
            }
        }
        public Color LightColor
        {
            get
            {
                return lightColor;
            }
        }
        public Color DarkColor
        {
            get
            {
                return darkColor;
            }
        }
        public int CollisionPoint
        {
            get
            {
                return collisionPoint;
            }
        }
        public float MinEnergy
        {
            get
            {
                return minEnergy;
            }
        }

        public virtual Song Music
        {
            get
            {
                return DefaultSong;
            }
        }

        /// <summary>
        /// Returns a new Color on each read; Mars overrides it.
        /// </summary>
        public virtual Color AuraColor
        {
            get
            {
                return new Color(128,255,255);
            }
        }

        public virtual void OnOpen()
        {

        }
        public virtual void OnQuit()
        {

        }

        public virtual void OnStart()
        {

        }

        public virtual void OnPause()
        {

        }

        public virtual void OnUnpause()
        {

        }

        public virtual void OnCollideWin()
        {//Llega a el suelo
        }
        public virtual void OnCollideLose()
        {//Golpea borde

        }

        public virtual void Update()
        {

        }

        public virtual void DrawBackground(SpriteBatch batch)
        {

        }

        /// <summary>
        /// Shared by Earth and MemeLand. Subclasses that want other tones, such as Mars and USA,
        /// set their own colours.
        /// </summary>
        protected static Color defaultLightColor = new Color(176, 32, 32), defaultDarkColor = new Color(80, 16, 16);
    }
}
