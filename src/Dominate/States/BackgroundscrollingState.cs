/*
 * Base for the menu-like screens: scrolls two stacked copies of a background down one pixel per
 * update and draws the centred title. Draw only issues sprite calls, so subclasses must call it
 * between SpriteBatch.Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Dominate.States
{
    public class BackgroundscrollingState : BaseState<Dominate>
    {
        private int firstBackgroundY = -792;
        private int secondBackgroundY;

        private Texture2D background;

        protected SpriteFont titleFont;
        protected Color drawColor = new Color(255, 128, 39);

        public override void LoadContent(ContentManager contentManager)
        {
            background = contentManager.Load<Texture2D>("MenuBackground");
            titleFont = contentManager.Load<SpriteFont>("Titles");
        }

        public override void Update(GameTime gameTime)
        {
            firstBackgroundY += 1;
            secondBackgroundY += 1;

            // When the upper copy passes the top edge, the lower copy takes its place and the
            // upper one moves 792 pixels up, so the pattern repeats every 792 updates. The copies
            // meet exactly only for a 792-pixel-tall texture.
            if (firstBackgroundY > 0)
            {
                this.secondBackgroundY = firstBackgroundY;
                this.firstBackgroundY -= 792;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            string title = "Dominate";

            stateManager.spriteBatch.Draw(background, new Rectangle(0, firstBackgroundY, 480, background.Height), Color.White);
            stateManager.spriteBatch.Draw(background, new Rectangle(0, secondBackgroundY, 480, background.Height), Color.White);
            
            stateManager.spriteBatch.DrawString(titleFont, title, new Vector2((480 - titleFont.MeasureString(title).X) / 2, 60), drawColor);
        }
    }
}
