/*
 * Sets up the meme scenario: a Sanic player, a MemeSpawner, a background of stars and faint meme
 * images, and an Illuminati particle tied to the level height. Load1 loads the textures and reads,
 * from Database, how many more times a help speech bubble should appear. SetLevel shows the bubble
 * and lowers that count. A winning collision activates the Illuminati, bursts fire, smoke and
 * explosions and starts a looping fire sound. OnQuit stops both sounds.
 */
using Faller_4.BackgroundParticles;
using Faller_4.Cards;
using Faller_4.Particles;
using Faller_4.Players;
using Faller_4.Spawner;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;

namespace Faller_4.Scenarios
{
    class MemeLand : Scenario
    {
        /// <summary>
        /// Database key under which the remaining help count is stored as text.
        /// </summary>
        const string helpFileName = "unlocked/memehelp";
        private static Texture2D memeWall, memeLand, memeLandDestroyed;
        public static Texture2D[] memes;
        static Song song;
        /// <summary>
        /// How many more levels will show the help bubble. Zero means none; Load1 never leaves it
        /// negative.
        /// </summary>
        static int memeHelp = 0;

        Illuminati illuminati;
        BackgroundArray background;

        public static void Load1(ContentManager Content)
        {
            memeLand = Content.Load<Texture2D>("Level/MemePlanet");
            memeLandDestroyed = Content.Load<Texture2D>("Level/MemeDestroyed");
            memeWall = Content.Load<Texture2D>("Level/MemeWall");
            song = Content.Load<Song>("Sounds/Music/happiness");

            // Slot 0 reuses Sanic.sanicTexture, so Sanic's textures must already be loaded. Slots
            // 1 to 6 load assets named by their index.
            memes = new Texture2D[7];
            memes[0] = Sanic.sanicTexture;
            for(int i = 1; i < memes.Length; i++)
            {
                memes[i] = Content.Load<Texture2D>("Generic/Memes/" + i);
            }


            // A stored negative value becomes 0. A value that fails to convert, or a missing key,
            // becomes 3, so new players see the bubble three times.
            if (Database.DoesDataExist(helpFileName))
            {
                try
                {
                    memeHelp = Convert.ToInt32(Database.GetData(helpFileName));
                    if(memeHelp < 0)
                    {
                        memeHelp = 0;
                    }
                }
                catch
                {
                    memeHelp = 3;
                }
            }
            else
            {
                memeHelp = 3;
            }
        }

        /// <summary>
        /// Draws from all 7 slots; it can only be used after Load1 has filled memes.
        /// </summary>
        public static Texture2D GetRandomMeme()
        {
            return memes[Stuff.RandomInt(memes.Length)];
        }

        public MemeLand():base()
        {
            collisionPoint = 110;
            wall = memeWall;
            wallRigth = wall;
            planet = memeLand;
            aura = DefaultAura;
            player = new Sanic();
            spawner = new MemeSpawner();
            height = GetDefaultDifficultyHeight();
            
            background = new BackgroundArray();
            for (int i = 0; i < 25; i++)
            {
                background.Add(new Star());
            }
            // Color is a struct, so each BackgroundLinear gets its own copy. Changing c.A in later
            // steps does not alter earlier ones; each alpha is 50 + RandomInt(50).
            Color c = new Color(255, 255, 255, 0);
           
            for (int i = 0; i < 20; i++)
            {
                c.A = (byte)(Stuff.RandomInt(50) + 50);
                background.Add(new BackgroundLinear(GetRandomMeme(), new Vector2(Stuff.RandomInt(Level.Width),Stuff.RandomInt(Game1.ScreenHeight)), Stuff.Random(0.1f) + 0.1f,c ));
            }
            
            lightColor = defaultLightColor;
            darkColor = defaultDarkColor;
            // Built with the scenario height, so it must come after height is set above.
            illuminati = new Illuminati(height);
            planetDestroyed = memeLandDestroyed;
        }
        /// <summary>
        /// base.SetLevel runs first so level and scaleTransform are set before particles are added
        /// to the level.
        /// </summary>
        public override void SetLevel(Level level)
        {
            base.SetLevel(level);
            level.AddFrontParticle(illuminati);
            if(memeHelp != 0)
            {
                // The lowered count is saved before the bubble is shown. Example: a stored 3 gives
                // bubbles on the next three levels, saving 2, 1 and 0, and none after that.
                memeHelp--;
                Database.SaveData(helpFileName, memeHelp + "");
                Rectangle rect = Card.getArrowRect();
                // Placed from the card arrow rectangle: 10 right of its centre and 1 above it,
                // shifted by Game1.HalfWidth − Level.HalfWidth.
                level.AddFrontParticle(new PlayerHelpSpeechBubble(new Vector2(rect.X + 10   - Level.HalfWidth + Game1.HalfWidth - rect.Width / 2, rect.Y - 1), level));
            }
        }
        float oldCamY;
        SoundEffectInstance fireSfx;
        public override void OnOpen()
        {
            oldCamY = level.GetCamY();
        }
        public override void OnCollideWin()
        {
            // Passes a time 750 after Game1.Time as the activation time.
            illuminati.Activate(Game1.Time + 750f);
            Vector2 planetPos = level.GetPlanetPos();
            // Reads planet.Height, which is the memeLand texture set in the constructor.
            float dif = planet.Height - collisionPoint;
            planetPos.Y += collisionPoint;
            for (int i = Stuff.RandomInt(10) + 20; i != 0; i--)
            {
                level.AddParticle(new FireStill(
                    new Vector2(Stuff.Random(Level.Width),
                    (planetPos.Y) + Stuff.Random(dif)),
                    0.225f + Stuff.Random(0.075f),
                    Stuff.Random(0.25f) - 0.125f)
                    );
            }
            for (int i = Stuff.RandomInt(7) + 10; i != 0; i--)
            {
                level.AddParticle(new SmokeParticle(
                    new Vector2(Stuff.Random(Level.Width),
                    (planetPos.Y) + Stuff.Random(dif)),
                    0.225f + Stuff.Random(0.075f),
                    Stuff.Random(0.25f) - 0.125f)
                    );
            }
            for (int i = Stuff.RandomInt(5) + 5; i != 0; i--)
            {
                level.AddParticle(new ExplosionThree(
                    new Vector2(Stuff.Random(Level.Width), level.GetCamY() + Stuff.Random(player.GetExplosionPos().Y)),
                    Stuff.Random(0.7f) - 0.35f,
                    Stuff.Random(0.5f) + 0.6f));
            }

            fireSfx = fireSoundEffect.CreateInstance();
            fireSfx.IsLooped = true;
            fireSfx.Play();
        }
        /// <summary>
        /// Checks GetEffect for null before reading State; fireSfx is only non-null after a win.
        /// </summary>
        public override void OnQuit()
        {
            SoundEffectInstance eff= illuminati.GetEffect();
            if (eff != null)
            {
                if (eff.State == SoundState.Playing)
                {
                    eff.Stop();
                }
            }
            if (fireSfx != null)
            {
                fireSfx.Stop();
                fireSfx.Dispose();
            }
        }
        public override void Update()
        {
            float camY = level.GetCamY();
            background.TranslateY(oldCamY - camY);
            background.UpdateParticles();
            oldCamY = camY;
        }
        public override void DrawBackground(SpriteBatch batch)
        {
            // illuminati.DrawBack shares this batch, so with BackToFront its layering against the
            // background follows layer depth, not the order of these calls.
            batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, scaleTransform);

            background.DrawParticles(batch);

            illuminati.DrawBack(batch);

            batch.End();
        }

        public override Song Music
        {
            get
            {
                return song;
            }
        }
    }
}
