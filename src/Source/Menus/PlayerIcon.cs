/*
 * Draws the chosen phoenix as a still avatar at a fixed offset from a level position, kept in step
 * with the map by Move and SetScale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;

namespace PhoenixForce.Source.Menus{
    class PlayerIcon{
       SpriteAnimated avatar;
       public PlayerIcon(){
           // selectedPhoenix is clamped so only phoenix1 to phoenix5 are requested; for example, 0
           // loads phoenix1.
           int id = (int)MathHelper.Clamp(Auxiliar.selectedPhoenix,1,5);
           avatar = new SpriteAnimated("PreLevel/phoenix"+id, Vector2.Zero,1,1);
           avatar.SetScale(0.4f);
           // Frame 13 is the last frame LevelButton registers for the same phoenix art.
           avatar.GotoAndStop(13);
       }
       public void PlaceNearToLevel(Vector2 levelPosition){
           avatar.position = GetPositionNearToLevel(levelPosition);
       }
       public Vector2 GetPositionNearToLevel(Vector2 levelPosition){
           // 30 pixels left of and 30 below the level position.
           return levelPosition+new Vector2(-30,30);
       }
       public Vector2 GetPos(){
           return avatar.position;
       }
       public void Move(Vector2 deltaPos){
           avatar.position+=deltaPos;
       }
       public void SetScale(float newScale){
           // Keeps the constructor's 0.4 base size relative to the map scale.
           avatar.SetScale(newScale*0.4f);
       }
       public void Draw(){
           avatar.StaticDraw();
       }
       public void Clear(){
           avatar = avatar.Clear();
       }

    }

}
