/*
 * Spawns a prize sprite whose image and starting frame are chosen from a prize id, drifts it
 * toward the screen centre, and pulls it into the player once the player comes within 80 units.
 * During the pull it shrinks, and on reaching the player it plays a sound. Update returns true on
 * the single frame of pickup; after that, mode 2 makes Update do nothing and Draw skip the sprite.
 * Clear drops the sprite, so neither Update nor Draw may run after it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.PlayerClasses;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene
{
  class Loot
    {
        public SpriteAnimated sprite;
        public bool valid;
        int mode;
        public int id;
        Vector2 center;
        float scale;

        //Modos
        //0- Flutua
        //1- Segue o player
        //2- Some

        public Loot(int levelNumber, Vector2 position)
        {
            // This local shadows the id field until the end of the constructor. In level-generator
            // mode the prize is always 3; otherwise it is looked up by level number, and the value
            // found must be one of the cases below, since sprite is only assigned there.
            int id;
            if (Battle.LEVEL_GENERATOR)
            {
                id = 3;
            }
            else
            {
                id = Auxiliar.prizesList[levelNumber];
            }
            switch (id)
            {
                case 0: 
                    //Desconto
                    sprite = new SpriteAnimated("WinScreen/star", position, 1, 1);
                    sprite.GotoAndStop(19);
                    break;
                case 1:
                    sprite = new SpriteAnimated("WinScreen/prize1", position, 1, 1);
                    sprite.GotoAndStop(18);
                    break;
                case 2:
                    sprite = new SpriteAnimated("WinScreen/prize2", position, 1, 1);
                    sprite.GotoAndStop(17);
                    break;
                case 3:
                    sprite = new SpriteAnimated("WinScreen/prize3", position, 1, 1);
                    sprite.GotoAndStop(16);
                    break;
                case 4:
                    sprite = new SpriteAnimated("WinScreen/prize4", position, 1, 1);
                    sprite.GotoAndStop(16);
                    break; 
                //Fênix:
                case 10:
                    sprite = new SpriteAnimated("PreLevel/phoenix1", position, 1, 1);
                    sprite.GotoAndStop(13);
                    break;
                case 11:
                    sprite = new SpriteAnimated("PreLevel/phoenix2", position, 1, 1);
                    sprite.GotoAndStop(13);
                    break;
                case 12:
                    sprite = new SpriteAnimated("PreLevel/phoenix3", position, 1, 1);
                    sprite.GotoAndStop(13);
                    break;
                case 13:
                    sprite = new SpriteAnimated("PreLevel/phoenix4", position, 1, 1);
                    sprite.GotoAndStop(13);
                    break;
                case 14:
                    sprite = new SpriteAnimated("PreLevel/phoenix5", position, 1, 1);
                    sprite.GotoAndStop(13);
                    break;
            }
            // Ids 0 to 3 get the smaller scale; id 4 and the phoenix ids 10 to 14 get 0.4.
            if(id < 4)
                scale = 0.3f;
            else
                scale = 0.4f;

            sprite.SetScale(scale);
            // The screen centre is the drift target for mode 0.
            center = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f);
            // The sound is loaded at spawn so that the Play call at pickup can use it.
            SoundManager.Load("Loot/prize");
            sprite.position = position;
            this.id = id;
            this.valid = true;
        }

        public bool Update(float deltaSeconds, Player player)
        {

            if (mode == 0)
            {
                //Vai em direção ao meio da tela
                Vector2 dif = this.sprite.position - center;
                // Each frame the loot moves by the gap times deltaSeconds, so it eases in
                // exponentially: 100 px away at 0.016 s moves 1.6 px. Within 5 px it stops moving.
                if (dif.Length() > 5)
                {
                    this.sprite.position -= dif * deltaSeconds;
                }
                //Vai em direção ao player
                if ((this.sprite.position - player.GetPosition()).Length() <= 80)
                {
                    this.mode = 1;
                }
            }
            else if (mode == 1)
            {
                //Vai em direção ao player:
                if (scale > 0.1f)
                {
                    // Scale eases toward 0.1 at a rate of 10 per second; for example, 0.3 at 0.016
                    // s becomes 0.3 + (−0.2 × 0.16) = 0.268.
                    scale += (0.1f - scale) * deltaSeconds * 10;
                    sprite.SetScale(scale);
                }
                //Controla a trajetória para o player:
                Vector2 dif = this.sprite.position - EnemyBulletFactory.playerRef.GetPosition();
                this.sprite.position -= dif * deltaSeconds * 8;
                // The gap is measured before this frame's move, so pickup fires when the pre-move
                // distance is under 15.
                if(dif.Length() < 15)
                {
                    SoundManager.Play("Loot/prize");
                    mode = 2;
                    return true;
                }
            }
            return false;
        }

        public void Draw()
        {
            if(mode != 2)
                sprite.StaticDraw();
        }

        public void Clear()
        {
            // After this, sprite is null, and the owner must stop calling Update and Draw.
            sprite = null;
        }
    }
}
