/*
 * Shows a popup over the current scene with two messages, each centred on a banner, two buttons
 * that open external web pages, and a close button. Begin builds every element at fixed offsets
 * from the screen centre. Update and Draw forward the inherited mouse state and draw calls to the
 * buttons, and the close button and the back action both hide the overlay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene;
using PhoenixForce.Source.Menus;

namespace PhoenixForce.Source.Menus
{
    class LastLevel : PopupScene
    {
        Sprite frame;
        Text moreLevelsComingSoon;
        SpriteSuper mark1;
        Button facebook;
        Button twitter;
        Text tryBeatingYourFriendsScore;
        SpriteSuper mark2;
        Button close;
        public override void Begin(SceneManager sceneManager)
        {
            base.Begin(sceneManager);
            // Offsets from the centre: the first banner is 200 above, the link buttons are 90 to
            // either side at 60 above, the second banner is 50 below, and the close button is 150
            // below.
            Vector2 center = new Vector2(Auxiliar.SCREEN_WIDTH / 2.0f, Auxiliar.SCREEN_HEIGHT / 2.0f);
            frame = new Sprite("WinScreen/frame", center);

            mark1 = new SpriteSuper("WinScreen/levelMark", center + new Vector2(0, -200), 1.2f);
            // The message width is the banner's full width minus 40 pixels, so the text stays
            // inside the banner.
            moreLevelsComingSoon = new Text(Glossary.Get("moreLevelComingSoon"), mark1.position, Text.Fonts.font32, Text.RightYellow, TextOrientation.center, mark1.halfWidth * 2 - 40);
            facebook = new Button("fbLike", center + new Vector2(-90, -60), Like);
            twitter = new Button("twitterLike", center + new Vector2(90, -60), Follow);
            mark2 = new SpriteSuper("WinScreen/levelMark", center + new Vector2(0, 50));
            tryBeatingYourFriendsScore = new Text(Glossary.Get("moreLevelComingSoon2"), mark2.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, mark2.halfWidth * 2 - 40);
            close = new Button("menu", center + new Vector2(0, 150), BackPressed);
        }
        private void Like()
        {
            // UseShellExecute lets the operating system's default handler open the web address,
            // instead of trying to start it as an executable.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://facebook.com/ExampleStudio") { UseShellExecute = true });
        }
        private void Follow()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://twitter.com/examplestudio") { UseShellExecute = true });
        }
        public override void Update(float deltaSeconds)
        {
            base.Update(deltaSeconds);
            facebook.Update(mouseState);
            twitter.Update(mouseState);
            close.Update(mouseState);
        }
        public override void Draw(float deltaSeconds)
        {
            // The draw order sets the layering: frame first, then the banners under their text,
            // then the buttons.
            base.Draw(deltaSeconds);
            frame.Draw();
            mark1.Draw();
            moreLevelsComingSoon.Draw();
            facebook.Draw(deltaSeconds);
            twitter.Draw(deltaSeconds);
            mark2.Draw();
            tryBeatingYourFriendsScore.Draw();
            close.Draw(deltaSeconds);
        }
        public override void End()
        {
            // Clear's return value is assigned back, so each field reflects the cleared state
            // after End.
            frame = frame.Clear();
            mark1 = mark1.Clear();
            moreLevelsComingSoon = null;
            facebook = facebook.Clear();
            twitter = twitter.Clear();
            mark2 = mark2.Clear();
            tryBeatingYourFriendsScore = null;
        }
        public override void BackPressed()
        {
            // The close button calls this as well, so it closes the popup the same way as the back
            // action.
            base.BackPressed();
            SceneManager.GetInstance().HideOverlayScene();
        }
        
        
    }
}
