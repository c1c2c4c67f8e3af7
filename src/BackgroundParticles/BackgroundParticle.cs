/*
 * Scrolling background decorations. A BackgroundArray owns a list of BackgroundParticle
 * subclasses, updates and draws each one every frame, and passes TranslateX/TranslateY shifts on
 * to them. Each subclass keeps its own position and wraps it across static bounds that cover the
 * screen plus a 50-unit margin on every side, so a decoration pushed past one edge comes back at
 * the other. BackgroundParticle.Load must run before any Star, Eagle or DancingMarcianito is
 * built, because it loads their shared textures and sets the horizontal bounds; Resize sets the
 * vertical bounds and must run before constructors that place particles using deltaY. Particles
 * remove themselves through GetRekkt, which only queues them, so the list changes after the update
 * loop has finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Particles;
using System;
using System.Collections.Generic;

namespace Faller_4.BackgroundParticles
{
    class BackgroundArray
    {
        private List<BackgroundParticle> array;
        /// <summary>
        /// Removals wait here until the update loop has finished, because changing a List&lt;T&gt;
        /// while foreach enumerates it throws InvalidOperationException.
        /// </summary>
        private List<BackgroundParticle> remove;

        public BackgroundArray()
        {
            array = new List<BackgroundParticle>();
            remove = new List<BackgroundParticle>();
        }

        /// <summary>
        /// Updates every particle, then drops the ones queued during the pass. A particle queued
        /// twice is removed only once, since the second List.Remove finds nothing and returns
        /// false.
        /// </summary>
        public void UpdateParticles()
        {
            foreach(BackgroundParticle p in array)
            {
                p.Update();
            }
            foreach(BackgroundParticle p in remove)
            {
                array.Remove(p);
            }
            remove.Clear();
        }
        public void DrawParticles(SpriteBatch batch)
        {
            foreach(BackgroundParticle p in array)
            {
                p.Draw(batch);
            }
        }

        /// <summary>
        /// Only queues p, so it is still updated and drawn until the end of the current or next
        /// UpdateParticles.
        /// </summary>
        public void Remove(BackgroundParticle p)
        {
            remove.Add(p);
        }

        /// <summary>
        /// Links p to this array first so its GetRekkt can queue it here. Unlike Remove, this
        /// changes the list at once, so it must not be called from a particle's Update while
        /// UpdateParticles is running.
        /// </summary>
        public void Add(BackgroundParticle p)
        {
            p.SetArray(this);
            array.Add(p);
        }

        /// <summary>
        /// The sign picks the hook. Positive values go to TranslateUpwards, which wraps against
        /// maxY; zero and negative values go to TranslateDownwards, which wraps against minY. The
        /// value keeps its sign, and each subclass adds it to Y, scaled or unscaled.
        /// </summary>
        public void TranslateY(float value)
        {
            if (value > 0)
            {
                foreach (BackgroundParticle p in array)
                {
                    p.TranslateUpwards(value);
                }
            }
            else
            {
                foreach (BackgroundParticle p in array)
                {
                    p.TranslateDownwards(value);
                }
            }
        }
        /// <summary>
        /// Same split on X. Only Star overrides the horizontal hooks; every other particle falls
        /// through to the base no-ops and ignores horizontal shifts.
        /// </summary>
        public void TranslateX(float value)
        {
            if (value > 0)
            {
                foreach (BackgroundParticle p in array)
                {
                    p.TranslateRightwards(value);
                }
            }
            else
            {
                foreach (BackgroundParticle p in array)
                {
                    p.TranslateLeftwards(value);
                }
            }
        }
    }

    /// <summary>
    /// Wanders inside a 24-unit square centred on its spawn point. Each axis speeds up toward a
    /// random target in that square and picks a new target once it passes the old one, so the
    /// particle overshoots and drifts instead of stopping. Its spin speed wanders toward random
    /// targets in the same way.
    /// </summary>
    class RandomMovingParticle : BackgroundParticle
    {
        private const int deltaRand = 24;
        private const int halfDelta = 12;

        private const float minRotRand = -0.125f;
        private const float deltaRotRand = 0.25f;
        /// <summary>
        /// Per-update step by which rotChange moves toward gotoRotChange.
        /// </summary>
        private const float rotChangeChange = 0.0025f;

        /// <summary>
        /// Per-update acceleration that pushes dir toward the target.
        /// </summary>
        private const float dirMove = 0.025f;

        private Texture2D texture;

        private Vector2 dir, gotoPos, minRand, origin;

        /// <summary>
        /// True while the target lies at a higher coordinate on that axis. This decides which way
        /// dir is pushed and which comparison counts as having passed the target.
        /// </summary>
        private bool xup, yup;

        private float rotation, rotChange, gotoRotChange, scale;
        private bool rotChangeUp;

        private Color overColor;

        public RandomMovingParticle(Texture2D texture, Vector2 center, float scale, Color color)
        {
            this.texture = texture;

            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            position = center;
            this.scale = scale;

            // The target box spans minRand to minRand+24, starting 12 left of and 12 above the
            // spawn point, so the box is centred on it.
            minRand = new Vector2(position.X - halfDelta, position.Y - halfDelta);
            overColor = color;

            rotation = Stuff.RandomRot();
            rotChange = Stuff.Random(0.04f) - 0.02f;
            dir = Vector2.Zero;

            gotoPos.X = minRand.X + Stuff.Random(deltaRand);
            gotoPos.Y = minRand.Y + Stuff.Random(deltaRand);

            xup = position.X < gotoPos.X;
            yup = position.Y < gotoPos.Y;

            // The spin-speed target is -0.125 plus Stuff.Random(0.25), a much wider range than the
            // starting rotChange.
            gotoRotChange = minRotRand + Stuff.Random(deltaRotRand);
            rotChangeUp = rotChange < gotoRotChange;
        }

        /// <summary>
        /// Spawns at a random point of the wrap area, starting at minX/minY and spanning deltaX by
        /// deltaY, so Load and Resize must already have set those bounds. Otherwise it matches the
        /// other constructor.
        /// </summary>
        public RandomMovingParticle(Texture2D texture, float scale, Color color)
        {
            this.texture = texture;

            position = new Vector2(minX + Stuff.Random(deltaX), minY + Stuff.Random(deltaY));
            this.scale = scale;

            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            minRand = new Vector2(position.X - halfDelta, position.Y - halfDelta);
            overColor = color;

            rotation = Stuff.RandomRot();
            rotChange = Stuff.Random(0.04f) - 0.02f;
            dir = Vector2.Zero;

            gotoPos.X = minRand.X + Stuff.Random(deltaRand);
            gotoPos.Y = minRand.Y + Stuff.Random(deltaRand);

            xup = position.X < gotoPos.X;
            yup = position.Y < gotoPos.Y;

            gotoRotChange = minRotRand + Stuff.Random(deltaRotRand);
            rotChangeUp = rotChange < gotoRotChange;
        }

        /// <summary>
        /// Steers X and Y independently, then lets the spin speed drift, then moves by dir and
        /// rotates by rotChange. Only the acceleration is steered, not the velocity, so the path
        /// curves and overshoots.
        /// </summary>
        public override void Update()
        {
            if (xup)//si sube x
            {
                // Target passed: pick a new one in the box and recompute the direction from it.
                // dir is not touched in this update, so the particle coasts on.
                if (position.X > gotoPos.X)//y ha pasado su punto
                {
                    gotoPos.X = minRand.X + Stuff.Random(deltaRand);//nuevo punto
                    xup = position.X < gotoPos.X;
                }
                else//no ha legado
                {
                    // The velocity still points away from the target, so it is damped by 10%
                    // before the push is added. For example, dir.X = -0.5 becomes -0.45 and then
                    // -0.425, so turning round takes several updates.
                    if (dir.X < 0)
                    {
                        dir.X *= 0.9f;//clampear la fuerza hacia 0
                    }
                    dir.X += dirMove;
                }
            }
            else//baja x
            {
                if (position.X < gotoPos.X)//y ha pasado su punto
                {
                    gotoPos.X = minRand.X + Stuff.Random(deltaRand);//nuevo punto
                    xup = position.X < gotoPos.X;
                }
                else//no ha legado
                {
                    if (dir.X > 0)
                    {
                        dir.X *= 0.9f;//clampear la fuerza hacia 0
                    }
                    dir.X -= dirMove;
                }
            }

            if (yup)//si sube y
            {
                if (position.Y > gotoPos.Y)//y ha pasado su punto
                {
                    gotoPos.Y = minRand.Y + Stuff.Random(deltaRand);//nuevo punto
                    yup = position.Y < gotoPos.Y;
                }
                else//no ha legado
                {
                    if (dir.Y < 0)
                    {
                        dir.Y *= 0.9f;//clampear la fuerza hacia 0
                    }
                    dir.Y += dirMove;
                }
            }
            else//baja y
            {
                if (position.Y < gotoPos.Y)//y ha pasado su punto
                {
                    gotoPos.Y = minRand.Y + Stuff.Random(deltaRand);//nuevo punto
                    yup = position.Y < gotoPos.Y;
                }
                else//no ha legado
                {
                    if (dir.Y > 0)
                    {
                        dir.Y *= 0.9f;//clampear la fuerza hacia 0
                    }
                    dir.Y -= dirMove;
                }
            }

            // Spin speed moves by rotChangeChange each update toward gotoRotChange; once it passes
            // the target, ReRotChange picks a new target and direction.
            if (rotChangeUp)
            {
                rotChange += rotChangeChange;
                if (rotChange > gotoRotChange)
                {
                    ReRotChange();
                }
            }
            else
            {
                rotChange -= rotChangeChange;
                if (rotChange < gotoRotChange)
                {
                    ReRotChange();
                }
            }

            //muevo
            position.X += dir.X;
            position.Y += dir.Y;

            rotation += rotChange;
        }

        /// <summary>
        /// Picks a new spin-speed target and sets rotChangeUp from where rotChange stands now.
        /// </summary>
        private void ReRotChange()
        {
            gotoRotChange = minRotRand + Stuff.Random(deltaRotRand);
            rotChangeUp = rotChange < gotoRotChange;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, overColor, rotation, origin, scale, SpriteEffects.None, 0);
        }


        /// <summary>
        /// Position, target and box corner shift together so the wander keeps its shape. When the
        /// particle crosses minY, all three jump by deltaY: with minY -50 and deltaY 900, a
        /// particle at -60 reappears at 840.
        /// </summary>
        public override void TranslateDownwards(float value)
        {
            position.Y += value;
            gotoPos.Y += value;
            minRand.Y += value;
            if (position.Y < minY)
            {
                position.Y += deltaY;
                gotoPos.Y += deltaY;
                minRand.Y += deltaY;
            }
        }

        /// <summary>
        /// Mirror of TranslateDownwards for the maxY edge. There are no horizontal overrides, so
        /// TranslateX leaves this particle where it is.
        /// </summary>
        public override void TranslateUpwards(float value)
        {
            position.Y += value;
            gotoPos.Y += value;
            minRand.Y += value;
            if (position.Y > maxY)
            {
                position.Y -= deltaY;
                gotoPos.Y -= deltaY;
                minRand.Y -= deltaY;
            }
        }
    }

    /// <summary>
    /// Two-frame bird that glides right at a steady speed and wraps round horizontally. Vertical
    /// shifts are scaled by transMove, so smaller eagles move less.
    /// </summary>
    class Eagle : BackgroundParticle
    {
        private static Texture2D[] texture;

        private static Vector2 wingOrigin = new Vector2(0, 3);

        private int number, change;
        private float scale, nextChange, speed, transMove;
        private Color overColor;

        public static void Load1(ContentManager Content)
        {
            texture = new Texture2D[] {
                Content.Load<Texture2D>("Generic/eagle_up"),
                Content.Load<Texture2D>("Generic/eagle_down")
            };
        }

        public Eagle()
        {
            // X starts at Stuff.Random(deltaX) minus minX; with minX at -50 that is 50 plus the
            // random amount.
            position = new Vector2(Stuff.Random(deltaX) - minX,
                Stuff.Random(Game1.ScreenHeight));

            // Flap period in Game1.Time units: 650 plus RandomInt(650).
            change = Stuff.RandomInt(650) + 650;
            number = Stuff.RandomInt(2);
            nextChange = Game1.Time + change;
            scale = Stuff.Random(0.3f) + 0.7f;
            overColor = new Color(255, 255, 255, Stuff.RandomInt(100) + 125);

            speed = Stuff.Random(0.25f) + 0.5f;

            // The vertical shift factor grows with scale: a 0.7-scale eagle moves 0.161 per unit
            // of shift, and a 1.0-scale eagle moves 0.23.
            transMove = scale * 0.23f;
        }

        public override void Update()
        {
            // Toggles between frame 0 and frame 1. nextChange moves on by a fixed period rather
            // than being reset from Time, so the schedule does not drift; after a long gap it
            // flips once per update until it catches up.
            if(Game1.Time>nextChange)
            {
                number = 1 - number;
                nextChange += change;
            }
            position.X += speed;
            // Past the right bound it jumps back by the full wrap width deltaX, so the overshoot
            // is kept.
            if(position.X > maxX)
            {
                position.X -= deltaX;
            }
        }
        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture[number], position, null,
                overColor, 0, zero, scale, SpriteEffects.None, 0);
        }

        public override void TranslateDownwards(float value)
        {
            position.Y += value * transMove;
            if (position.Y < minY)
            {
                position.Y += deltaY;
            }
        }
        public override void TranslateUpwards(float value)
        {
            position.Y += value * transMove;
            if (position.Y > maxY)
            {
                position.Y -= deltaY;
            }
        }
    }

    /// <summary>
    /// Slowly spinning star that moves only through the translate hooks, on both axes. Each star
    /// scales shifts by its own transMove, so stars drift at different rates.
    /// </summary>
    class Star : BackgroundParticle
    {
        private static Texture2D[] textures;
        private static Vector2[] origins;
        /// <summary>
        /// Number of star types to choose from; the arrays from Particle must hold at least this
        /// many entries.
        /// </summary>
        private static int amount = 6;//STARTYPES

        public static void Load1(ContentManager Content)
        {
            textures = Particle.GetStarTextures();
            origins = Particle.GetStarOrigins();
        }

        private Texture2D texture;
        private Vector2 origin;
        private float scale, rotation, rotChange, transMove;
        private Color overColor;

        public Star()
        {
            position = new Vector2(Stuff.Random(deltaX) + minX,
                Stuff.Random(deltaY) + minY);
            int t = Stuff.RandomInt(amount);
            texture = textures[t];
            origin = origins[t];
            rotation = Stuff.RandomRot();
            scale = Stuff.Random(2.5f) + 0.5f;
            // Alpha grows with size: a scale of 0.5 gives 60 and a scale of 3 gives 160.
            overColor = new Color(220 + Stuff.RandomInt(36), 255, 255, (int)(scale * 40 + 40));
            rotChange = Stuff.Random(0.015f) - 0.0075f;
            transMove = Stuff.Random(0.1f) + 0.1f;
        }

        /// <summary>
        /// Same as the parameterless constructor, but with a caller-chosen tint, so alpha no longer
        /// follows scale.
        /// </summary>
        public Star(Color color)
        {
            position = new Vector2(Stuff.Random(deltaX) + minX,
                Stuff.Random(deltaY) + minY);
            int t = Stuff.RandomInt(amount);
            texture = textures[t];
            origin = origins[t];
            rotation = Stuff.RandomRot();
            scale = Stuff.Random(2.5f) + 0.5f;
            overColor = color;
            rotChange = Stuff.Random(0.015f) - 0.0075f;
            transMove = Stuff.Random(0.1f) + 0.1f;
        }

        public override void Update()
        {
            rotation += rotChange;
        }
        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null,
                overColor, rotation, origin, scale, SpriteEffects.None, 0);
        }
        public override void TranslateDownwards(float value)
        {
            position.Y += value * transMove;
            if (position.Y < minY)
            {
                position.Y += deltaY;
            }
        }
        public override void TranslateUpwards(float value)
        {
            position.Y += value * transMove;
            if (position.Y > maxY)
            {
                position.Y -= deltaY;
            }
        }
        /// <summary>
        /// Horizontal wrapping works like vertical wrapping: crossing minX or maxX moves the star
        /// by deltaX to the other side.
        /// </summary>
        public override void TranslateLeftwards(float value)
        {
            position.X += value * transMove;
            if (position.X < minX)
            {
                position.X += deltaX;
            }
        }
        public override void TranslateRightwards(float value)
        {
            position.X += value * transMove;
            if (position.X > maxX)
            {
                position.X -= deltaX;
            }
        }
    }

    /// <summary>
    /// Sprite that slides right at a speed tied to its scale and snaps back to minX once past maxX.
    /// </summary>
    class BackgroundLinear : BackgroundParticle
    {
        private Texture2D texture;
        private float scale, speed;
        private Color overColor;
        private Vector2 origin;

        public BackgroundLinear(Texture2D texture, Vector2 center, float scale, Color color)
        {
            this.texture = texture;
            this.scale = scale;
            overColor = color;
            origin = new Vector2(texture.Width*0.5f, texture.Height*0.5f);
            this.position = center;
            // Bigger sprites move faster: scale 0.4 gives 1 unit per update, and scale 2 gives 5.
            speed = scale * 2.5f;
        }

        public override void Update()
        {
            position.X += speed;
            // Unlike Eagle and Star, the wrap sets X to minX instead of subtracting deltaX, so any
            // overshoot is dropped.
            if(position.X > maxX)
            {
                position.X = minX;
            }
        }
        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null,
                overColor, 0, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// speed is also used as the vertical shift factor, so faster sprites shift more when
        /// TranslateY runs; at scale 0.4 they follow the shift one to one.
        /// </summary>
        public override void TranslateDownwards(float value)
        {
            position.Y += value * speed;
            if (position.Y < minY)
            {
                position.Y += deltaY;
            }
        }
        public override void TranslateUpwards(float value)
        {
            position.Y += value * speed;
            if (position.Y > maxY)
            {
                position.Y -= deltaY;
            }
        }
    }

    abstract class BackgroundParticle
    {
        #region statics
        protected static Color white = Color.White;

        protected static Vector2 zero = Vector2.Zero;

        /// <summary>
        /// A 50-unit margin beyond the screen on each side, so wrapping happens off screen. minX
        /// reuses this value, which works only because minY is declared above it and static
        /// initializers run in textual order.
        /// </summary>
        protected static float minY = -50;
        /// <summary>
        /// Set by Resize to ScreenHeight + 50. deltaY is the full wrap height: a ScreenHeight of
        /// 800 gives maxY 850 and deltaY 900.
        /// </summary>
        protected static float maxY;
        protected static float deltaY;

        protected static float minX = minY;
        protected static float maxX;
        protected static float deltaX;

        /// <summary>
        /// Sets the horizontal bounds from ScreenWidth and loads the shared assets of three
        /// subclasses. The vertical bounds come only from Resize, which must be called as well.
        /// </summary>
        public static void Load(ContentManager Content)
        {
            maxX = Game1.ScreenWidth - minX;
            deltaX = maxX - minX;

            Star.Load1(Content);
            Eagle.Load1(Content);
            DancingMarcianito.Load1(Content);
        }


        /// <summary>
        /// Call this before creating particles and again whenever ScreenHeight changes; existing
        /// particles keep their positions and only wrap against the new bounds from then on.
        /// </summary>
        public static void Resize()
        {
            maxY = Game1.ScreenHeight - minY;
            deltaY = maxY - minY;
        }
        #endregion
        #region behaviour
        protected Vector2 position;
        /// <summary>
        /// Owning array, set by BackgroundArray.Add; it stays null for a particle that was never
        /// added.
        /// </summary>
        private BackgroundArray array;

        public abstract void Update();
        public abstract void Draw(SpriteBatch batch);

        public void SetArray(BackgroundArray arr)
        {
            array = arr;
        }

        /// <summary>
        /// Queues this particle for removal at the end of the owner's current or next
        /// UpdateParticles; throws NullReferenceException if the particle was never added.
        /// </summary>
        public void GetRekkt()
        {
            array.Remove(this);
        }

        /// <summary>
        /// The default hooks do nothing, so a subclass ignores any direction it does not override.
        /// </summary>
        public virtual void TranslateUpwards(float value) { }
        public virtual void TranslateDownwards(float value) { }
        public virtual void TranslateLeftwards(float value) { }
        public virtual void TranslateRightwards(float value) { }
        #endregion
    }

    /// <summary>
    /// Looping frame animation driven by Game1.Time rather than by an update count, placed at
    /// random and shifted vertically by transMult.
    /// </summary>
    class DancingMarcianito:BackgroundParticle
    {
        protected static Texture2D[] textures;
        protected static Vector2 origin;
        public static Texture2D[] getMarci() { return textures; }
        public static void Load1(ContentManager Content)
        {
            // Frames come from the Particles class of the same name, which must have loaded them
            // first. The origin is the centre of frame 0 and is used for every frame.
            textures = Faller_4.Particles.DancingMarcianito.getMarci();
            origin = new Vector2(textures[0].Width * 0.5f,
                textures[0].Height * 0.5f);
        }


        protected float rotation, scale;
        private float start, transMult;
        private int index;
        private Color color;
        public DancingMarcianito()
        {
            // Placed within 0..deltaX by 0..deltaY, without the minX/minY offset that Star uses.
            position = new Vector2(Stuff.Random(deltaX),
                Stuff.Random(deltaY));

            scale = Stuff.Random(0.2f) + 0.25f;
            rotation = Stuff.Random(0.3f) - 0.15f;

            index = Stuff.RandomInt(textures.Length);
            // Backdates start so Update computes the chosen frame again: for index 10, start =
            // Time - 484.85, and (Time - start) * 0.020625 gives 10. This staggers the particles'
            // animations.
            start = Game1.Time - index / 0.020625f;

            transMult = Stuff.Random(0.4f) + 0.7f;

            color = new Color(255,255,255,Stuff.RandomInt(75)+50);
        }
        public override void Update()
        {
            // The frame number is elapsed time times 0.020625 frames per time unit. After frame
            // 153 the loop restarts at 0 from the current time, so textures must hold at least 154
            // frames.
            index = (int)((Game1.Time - start) * 0.020625f);
            if(index > 153)
            {
                index = 0;
                start = Game1.Time;
            }
        }
        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(textures[index], position, null,
                color, rotation, origin, scale, SpriteEffects.None, 0);
        }
        public override void TranslateDownwards(float value)
        {
            position.Y += value * transMult;
            if (position.Y < BackgroundParticle.minY)
            {
                position.Y += deltaY;
            }
        }
        public override void TranslateUpwards(float value)
        {
            position.Y += value * transMult;
            if (position.Y > maxY)
            {
                position.Y -= deltaY;
            }
        }
    }
}
