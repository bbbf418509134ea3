/*
 * Keeps a sprite on a moving position each frame. It shrinks from scale 1.5 toward 1 while
 * spinning, lives three seconds and fades out over the last half second.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;

namespace PhoenixForce.Source.GameScene.BossClasses {
class HasteEffect : SpriteSuper
{
	public float duration;
	public int bossIndex;

	public HasteEffect(int targetID):base("Boss/hasteEffect",Vector2.Zero,1)
	{
		this.bossIndex = targetID;
		duration = 3;
		SetScale(1.5f);
	}

	public void Update(Vector2 position, float deltaSeconds)
	{
		this.position = position;
		if (scale.X > 1f)
		{
			// Each frame closes 10*deltaSeconds of the gap to 1; at 60 fps, 1.5 becomes about
			// 1.417.
			SetScale(scale.X+(1f-scale.X)*10*deltaSeconds  );
		}
		rotation += deltaSeconds;

		duration -= deltaSeconds;
		if (duration <= 0.5f)
		{
			color = Color.White * duration * 2;
		}
	}
}}
