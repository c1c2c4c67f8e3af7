/*
 * Static hub for shared game state and helpers: persisted counters, difficulty derived from
 * planets destroyed, random numbers, text width, number abbreviation and song cross-fading.
 * Initialize must run first, since it creates the random generator, loads the counters from
 * Database and measures the font. Each counter setter writes straight back to Database. The song
 * methods only set fade state; UpdateMusicStuff, run each frame, moves the volume and switches
 * tracks.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Faller_4
{
    static class Stuff
    {
        static Random r;
        public static string VersionText;
        public static string VersionTextFound;
        public static bool IsNewVersion;
        public static bool allowPlaySongs = true; 
        public const float MathPI2 = MathHelper.PiOver2;

        static long killed;
        /// <summary>
        /// Each assignment is saved at once as text under its key, and Initialize reads it back
        /// through LoadData.
        /// </summary>
        public static long HumansKilled
        {
            get
            {
                return killed;
            }
            set
            {
                killed = value;
                Database.SaveData("killed", killed.ToString());
            }
        }
        static int energy;
        public static int Energy
        {
            get
            {
                return energy;
            }
            set
            {
                energy = value;
                Database.SaveData("energy", energy.ToString());
            }
        }
        static int timesPlayed;
        public static int TimesPlayed
        {
            get
            {
                return timesPlayed;
            }
            set
            {
                timesPlayed = value;
                Database.SaveData("played", timesPlayed.ToString());
            }
        }
        static int destroyed;
        public static int PlanetsDestroyed
        {
            get
            {
                return destroyed;
            }
            set
            {
                destroyed = value;
                // Difficulty is recomputed before saving, so ThirdDifficulty matches the new count
                // straight away.
                calcDifficulty();
                Database.SaveData("destroyed", destroyed.ToString());
            }
        }
       
        static float difficulty;
        static float thirdDifficulty;

        /// <summary>
        /// Grows with the square root of planets destroyed: 0 gives 0.6 and 4 gives 1.32, capped at
        /// 3 from 45 planets. ThirdDifficulty maps this to 0.6..1.4, and CommonSpawner's cap of 1
        /// is reached from 12 planets.
        /// </summary>
        static void calcDifficulty()
        {
            difficulty = (float)Math.Sqrt(destroyed) * 0.36f + 0.6f;
            if (difficulty > 3)
                difficulty = 3;
            thirdDifficulty = difficulty / 3f + 0.4f;
        }

        public static float Difficulty
        {
            get
            {
                return difficulty;
            }
        }
        public static float ThirdDifficulty
        {
            get
            {
                return thirdDifficulty;
            }
        }

        public static float RandomRot()
        {
            return (float)r.NextDouble() * MathHelper.TwoPi;
        }
        public static float Random()
        {
            return (float)r.NextDouble();
        }
        public static float Random(float max)
        {
            return (float)r.NextDouble() * max;
        }
        public static float Random(float min, float max)
        {
            return min + (float)r.NextDouble() * (max - min);
        }
        /// <summary>
        /// NextDouble stays below 1, so for a positive max the result is 0 to max-1; RandomInt(3)
        /// yields 0, 1 or 2.
        /// </summary>
        public static int RandomInt(int max)
        {
            return (int)(r.NextDouble() * max);
        }
        /// <summary>
        /// Same scheme shifted by min: min is included and max is excluded.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return min + (int)(r.NextDouble() * (max - min));
        }
        public static bool RandomBool()
        {
            return r.NextDouble() < 0.5;
        }

        /// <summary>
        /// Returns 0 when the key is missing or its text does not parse, so a bad record starts
        /// that counter from zero.
        /// </summary>
        static long LoadData(string data)
        {
            if (Database.DoesDataExist(data))
            {
                try
                {
                    return Convert.ToInt64(Database.GetData(data));
                }
                catch
                {
                }
            }
            return 0;
        }
        static int LoadDataInt(string data)
        {
            if (Database.DoesDataExist(data))
            {
                try
                {
                    return Convert.ToInt32(Database.GetData(data));
                }
                catch
                {
                }
            }
            return 0;
        }

        static float charWidth;

        public static void Initialize(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            // The seed is the millisecond part of the clock, 0 to 999.
            r = new Random(DateTime.Now.Millisecond);

            killed = LoadData("killed");
            energy = LoadDataInt("energy");
            timesPlayed = LoadDataInt("played");
            destroyed = LoadDataInt("destroyed");
            calcDifficulty();

            // MeasureWidth relies on this, treating every character as wide as "0".
            charWidth = Game1.game.PressStartFont.MeasureString("0").X;
            VersionText = "v1.3.2";
            if (Database.DoesDataExist("version"))
            {
                VersionTextFound = Database.GetData("version");
            }
            else
            {
                VersionTextFound = "unknown";
            }
            IsNewVersion = VersionText != VersionTextFound;

            // A stored version that starts with 'v' keeps saved data across updates; "unknown" (no
            // key), a blank value or any other form wipes the database.
            if (IsNewVersion)
            {
                if (string.IsNullOrWhiteSpace(VersionTextFound) || VersionTextFound[0] != 'v')
                {
                    Database.ResetData();
                }
            }

            // Written on every start, so the next launch of the same build finds a matching
            // version.
            Database.SaveData("version", VersionText);

            peepSound = Content.Load<SoundEffect>("Sounds/SFX/peep");
            beepSound = Content.Load<SoundEffect>("Sounds/SFX/beep");
            achivementSound = Content.Load<SoundEffect>("Sounds/SFX/achivement");
        }

        /// <summary>
        /// Width is the length times one character width: 5 characters at scale 0.4 with a 20-unit
        /// character give 40.
        /// </summary>
        public static float MeasureWidth(string s, float textScale)
        {
            return s.Length * charWidth * textScale;
        }
        public static float MeasureWidth(StringBuilder s, float textScale)
        {
            return s.Length * charWidth * textScale;
        }

        /// <summary>
        /// Under 10000 the number is shown whole; below a million it keeps one decimal of
        /// thousands, so 12345 becomes 123 and then 12.3K.
        /// </summary>
        public static string AdaptNumber(long number)
        {
            String n = number.ToString();
            if (number < 10000)
            {
                return number.ToString();
            }
            else if (number < 1000000)
            {
                number /= 100;
                return (number * 0.1f).ToString() + "K";
            }
            else
            {
                // Millions also keep one decimal: 2345678 becomes 23 and then 2.3M. Only a
                // two-character result such as "2M" (tenths digit 0, under ten million) gets the
                // leftover thousands, so 2045678 gives "2M 45K".
                long gm = number;
                number /= 100000;
                n = (number * 0.1f).ToString() + "M";
                if (n.Length == 2)
                {
                    gm -= number * 100000;
                    gm /= 1000;
                    if (gm != 0)
                    {
                        n = n + " " + (gm).ToString() + "K";
                    }
                }
                return n;
            }
        }

        #region music stuff

        /// <summary>
        /// If nothing is playing, the song starts at once. Otherwise a cross-fade is queued for
        /// UpdateMusicStuff, and the fade-out restarts from full volume.
        /// </summary>
        public static void PlaySong(Song song)
        {
            if (allowPlaySongs)
            {
                if (MediaPlayer.State != MediaState.Playing)
                {
                    MediaPlayer.Play(song);
                    current = song;
                }
                else
                {
                    changing = song;
                    changingSong = true;
                    songChanged = false;
                    fadingOut = false;
                    songVolume = 1;
                }
            }
        }
        /// <summary>
        /// Uses the same fade-down as a song change, but fadingOut makes UpdateMusicStuff stop
        /// playback instead of starting another song.
        /// </summary>
        public static void FadeOutSong()
        {
            if (allowPlaySongs)
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    changingSong = true;
                    songChanged = false;
                    fadingOut = true;
                    // The fade continues from the current volume, taken as a fraction of the
                    // user's music setting, which is not 0 here: music at 0 disallows songs.
                    songVolume = MediaPlayer.Volume / SettingsMenu.MusicVolume;
                }
            }
        }
        public static void PauseSong()
        {
            if (allowPlaySongs)
            {
                MediaPlayer.Pause();
            }
        }
        public static void ResumeSong()
        {
            if (allowPlaySongs)
            {
                MediaPlayer.Resume();
            }
        }
        /// <summary>
        /// Stop is only called while playing, so a paused song is left as it is.
        /// </summary>
        public static void StopSong()
        {
            if (allowPlaySongs)
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    MediaPlayer.Stop();
                }
            }
        }

        /// <summary>
        /// Cross-fade state: changingSong marks a fade in progress, songChanged marks the rising
        /// half, fadingOut marks a fade that ends in silence, and songVolume is the 0..1 level
        /// multiplied by the music setting.
        /// </summary>
        static Song current;
        static Song changing;
        static bool changingSong;
        static bool songChanged;
        static bool fadingOut;
        static float songVolume;

        #endregion

        //sounds

        public static SoundEffect peepSound;
        public static SoundEffect beepSound;
        public static SoundEffect achivementSound;
        static SoundEffectInstance i;

        public static void UpdateMusicStuff()
        {
            if (i != null && i.State != SoundState.Playing)
            {
                i = null;
                peepSound = Game1.game.Content.Load<SoundEffect>("Sounds/SFX/peep");
            }

            // Volume moves 0.002 per unit of deltaTime, so a full fade each way takes 500 units.
            if (changingSong)
            {
                if (songChanged)
                {
                    songVolume += Game1.deltaTime * 0.002f;
                    if (songVolume > 1)
                    {
                        songVolume = 1;
                        changingSong = false;
                    }
                    MediaPlayer.Volume = songVolume * SettingsMenu.MusicVolume;
                }
                else
                {
                    songVolume -= Game1.deltaTime * 0.002f;
                    if (songVolume < 0)
                    {
                        // Reset to 1 so that the volume written below restores the music setting
                        // after Stop.
                        if (fadingOut)
                        {
                            songVolume = 1;
                            changingSong = false;
                            MediaPlayer.Stop();
                        }
                        else
                        {
                            // This is the switch point: the queued song starts at volume 0, and
                            // later frames raise it.
                            songVolume = 0;
                            songChanged = true;
                            current = changing;
                            MediaPlayer.Play(current);
                        }
                    }
                    MediaPlayer.Volume = songVolume * SettingsMenu.MusicVolume;
                }
            }
        }
    }
}
