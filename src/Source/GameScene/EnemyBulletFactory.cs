/*
 * Keeps every live enemy projectile in one shared static list and builds new ones from per-slot
 * sprite data. BossPreSetup must run for a slot index before anything is created with that index,
 * because every Create and pattern method reads textureNames[bossIndex] and animations[bossIndex].
 * Bullet subclasses call back into the factory to spawn more bullets (bursts, orbitlings, aimed
 * shots). The game loop drives Update, Draw and CheckCollision each frame. playerRef must be
 * assigned before any aimed shot or interpolating bullet is built, since those read the player
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.EnemyBullets;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene
{
	static class EnemyBulletFactory
	{
		/// <summary>
		/// Shared player reference read by ShootAtPlayer and by the interpolating bullets'
		/// constructors; it stays null until assigned, so those calls need it set first.
		/// </summary>
		public static Player playerRef = null;
		/// <summary>
		/// Every active bullet; Update drops invalid ones, and DestroyAll and ClearAll empty it.
		/// </summary>
		public static List<EnemyBullet> list = new List<EnemyBullet>();
		/// <summary>
		/// Starts with four -1 entries, so indices 0 to 3 exist before any setup; BossPreSetup
		/// overwrites or appends.
		/// </summary>
		static List<int> bossTypes = new List<int>(){-1, -1, -1, -1};
		/// <summary>
		/// Capacity 4 but count 0, so BossPreSetup pads it before assigning. Example: with the list
		/// empty and bossIndex 2, the loop adds three entries, then sets [2].
		/// </summary>
		static List<Dictionary<int, SpriteAnimated.Animation>> animations = new List<Dictionary<int, SpriteAnimated.Animation>>(4);
		/// <summary>
		/// Padded and assigned like animations; each entry is the texture path "EnemyBullets/pack"
		/// + bossType.
		/// </summary>
		static List<string> textureNames = new List<string>(4);
		
		
		// Cria um projétil do tipo informado. Nessa versão é obrigatorio passar um tipo.
		public static void Create(int bossIndex, EnemyBullet mod, Vector2 position, Vector2 speed, int graphicID = 0)
		{
			// The caller passes an already-built subclass instance. SetupSprite attaches the
			// slot's texture and animations, QuickSetup sets position, velocity and graphic, and
			// the chain yields the bullet that is stored.
			list.Add(mod.SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, speed, graphicID));
		}
		
		public static void Create(int bossIndex, Vector2 position, Vector2 speed, int graphicID = 0)
		{
			// A plain EnemyBullet that gets its sprite data through the constructor instead of
			// SetupSprite.
			list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, speed, graphicID));
		}
		
		/// <summary>
		/// Spawns seven Flaming bullets at speed 200. Subtracting PiOver2 makes the default angle
		/// an offset of 0, giving directions 0, π/6, π/3, π/2, 2π/3, 5π/6 and π, a half-circle fan
		/// in 30° steps. Any other angle rotates the whole fan by angle − π/2. It always returns 0.
		/// </summary>
		public static int BombExplosionFlaming(int bossIndex, Vector2 position, float angle = MathHelper.PiOver2)
		{
			// No bullets are spawned while Battle.timerActive is false; BombExplosion_2,
			// CreateOrbitling and ShootAtPlayer use the same guard.
			if (!Battle.timerActive)
				return 0;
			
			float speed = 200;
			
			angle -= MathHelper.PiOver2;
			
			list.Add(new Flaming().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2((float)Math.Cos(0 + angle), (float)Math.Sin(0 + angle)) * speed, Flaming.ID));
			list.Add(new Flaming().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2((float)Math.Cos(MathHelper.Pi + angle), (float)Math.Sin(MathHelper.Pi + angle)) * speed, Flaming.ID));
			list.Add(new Flaming().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2((float)Math.Cos(MathHelper.PiOver2 + angle), (float)Math.Sin(MathHelper.PiOver2 + angle)) * speed, Flaming.ID));
			list.Add(new Flaming().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2((float)Math.Cos(MathHelper.PiOver2/3 + angle), (float)Math.Sin(MathHelper.PiOver2/3 + angle)) * speed, Flaming.ID));
			list.Add(new Flaming().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2((float)Math.Cos((MathHelper.PiOver2/3)*2 + angle), (float)Math.Sin((MathHelper.PiOver2/3)*2 + angle)) * speed, Flaming.ID));
			list.Add(new Flaming().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2((float)Math.Cos((MathHelper.PiOver2/3)*4 + angle), (float)Math.Sin((MathHelper.PiOver2/3)*4 + angle)) * speed, Flaming.ID));
			list.Add(new Flaming().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2((float)Math.Cos((MathHelper.PiOver2/3)*5 + angle), (float)Math.Sin((MathHelper.PiOver2/3)*5 + angle)) * speed, Flaming.ID));
			
			return 0;
		}
		
		/// <summary>
		/// Spawns four plain bullets with graphic 0, chosen by a coin flip: either an X of
		/// diagonals or a + along the axes.
		/// </summary>
		public static int BombExplosion_2(int bossIndex, Vector2 position)
		{
			if (!Battle.timerActive)
				return 0;
			
			float speed = 100;
			
			if (Auxiliar.rand.Next(2) == 0)
			{
				// 100 × 0.707 gives 70.7 per axis, a diagonal magnitude of about 99.98, so the X
				// burst moves at nearly the same speed as the + burst.
				float real_speed = speed * 0.707f;
				
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(real_speed, real_speed), 0));
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(real_speed, -real_speed), 0));
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(-real_speed, -real_speed), 0));
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(-real_speed, real_speed), 0));
			}
			else
			{
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(0, speed), 0));
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(0, -speed), 0));
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(speed, 0), 0));
				list.Add(new EnemyBullet(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, new Vector2(-speed, 0), 0));
			}
			return 0;
		}
		
		/// <summary>
		/// The second control-point column is side × SCREEN_WIDTH, so side 0 bends the path along
		/// the left edge and side 1 along the right. Velocity is zero because Interpolator sets its
		/// own position each frame. Unlike the other spawners, this one has no timerActive guard.
		/// </summary>
		public static void CreateInterpolatedShot(int bossIndex, Vector2 position, float side)
		{
			list.Add(new PhoenixForce.Source.GameScene.EnemyBullets.Interpolator(position, side * Auxiliar.SCREEN_WIDTH).SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, Vector2.Zero, Interpolator.ID));
		}
		
		public static void CreateOrbitling(int bossIndex, EnemyBullet star)
		{
			if (Battle.timerActive)
			{
				// The orbitling starts on the star's position and then follows it.
				list.Add(new PhoenixForce.Source.GameScene.EnemyBullets.Orbitling(star).SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(star.position, Vector2.Zero, Orbitling.ID));
			}
		}
		
		public static void ShootAtPlayer(int bossIndex, Vector2 position)
		{
			if (Battle.timerActive)
			{
				// Aims from the spawn point to the player, normalizes, then scales to 200, so
				// aimed shots always travel at 200 whatever the distance.
				Vector2 speed = playerRef.GetPosition() - position;
				speed.Normalize();
				speed *= 200;
				
				list.Add(new EnemyBullet().SetupSprite(textureNames[bossIndex], animations[bossIndex]).QuickSetup(position, speed, 0));
			}
		}
		
		/// <summary>
		/// Walks backwards so RemoveAt does not shift unvisited items. Bullets that others append
		/// during this loop, such as bomb bursts, land past index i and are first updated next
		/// frame. Each removed bullet is cleared before it leaves the list.
		/// </summary>
		public static void Update(float deltaSeconds)
		{
			EnemyBullet enemyBullet;
			for (int i = list.Count-1; i >= 0; i--)
			{
				enemyBullet = list[i];
				enemyBullet.Update(deltaSeconds);
				if (!enemyBullet.valid)
				{
					enemyBullet.Clear();
					list.RemoveAt(i);
				}
			}
		}
		
		/// <summary>
		/// Runs the effect update and then the draw for each bullet, in reverse list order; nothing
		/// is removed here.
		/// </summary>
		public static void Draw(float deltaSeconds)
		{
			for (int i = list.Count-1; i >= 0; i--)
			{
				list[i].UpdateEffect(deltaSeconds);
				list[i].Draw(deltaSeconds);
			}
		}
		
		/// <summary>
		/// Skipped entirely while the player's ivulnerableTime is above 0. Burned bullets never
		/// hit, and every other overlapping bullet calls player.Hit in the same pass.
		/// </summary>
		public static void CheckCollision(Player player)
		{
			if (player.ivulnerableTime <= 0)
			{
				EnemyBullet enemyBullet;
				for (int i = list.Count-1; i >= 0; i--)
				{
					enemyBullet = list[i];
					if (!enemyBullet.burned && enemyBullet.CheckCollision(player.sprite))
					{
						player.Hit();
					}
				}
			}
		}
		
		public static void DestroyAll()
		{
			for (int i = list.Count-1; i >= 0; i--)
			{
				list[i].Clear();
				list.RemoveAt(i);
			}
		}
		
		/// <summary>
		/// Behaves exactly like DestroyAll.
		/// </summary>
		public static void DeactivateAll()
		{
			DestroyAll();
		}
		
		/// <summary>
		/// Builds a temporary SpriteAnimated for "EnemyBullets/pack" + bossType only to collect its
		/// animations dictionary. Boss types without a case register no animations. The variation
		/// argument swaps frames for types 6 and 13.
		/// </summary>
		public static void BossPreSetup(int bossType, int bossIndex, int variation = 0)
		{
			SpriteAnimated sprite = new SpriteAnimated("EnemyBullets/pack" + bossType, Vector2.Zero, 1, 1);
			// Animation keys match the bullet classes' ID values passed as graphicID. For example,
			// 512 is Flaming.ID, used by BombExplosionFlaming, and 1024 and 2048 are Orbitling.ID
			// and Orbital.ID.
			switch (bossType)
			{
				case 0:
					sprite.RegisterAnimation(0, 0, 0, 30, true, 10);
					sprite.RegisterAnimation(1, 1, 1, 30, true, 12);
					sprite.RegisterAnimation(32, 2, 2, 0, true, 0);
					sprite.RegisterAnimation(33, 3, 4, 0, true, 0);
					break;
				case 2:
					sprite.RegisterAnimation(0, 54, 63, 30, true, 0);
					break;
				case 4:
					sprite.RegisterAnimation(64, 0, 9, 30, true, 0);
					sprite.RegisterAnimation(65, 10, 16, 30, true, 0);
					sprite.RegisterAnimation(128, 17, 23, 30, true, 0);
					break;
				case 5:
					sprite.RegisterAnimation(0, 0, 0, 0, false, 0);
					sprite.RegisterAnimation(2, 1, 1, 0, false, 0);
					sprite.RegisterAnimation(256, 2, 2, 0, false, 0);
					break;
				case 6:
					if (variation == 0)
					{
						sprite.RegisterAnimation(0, 0, 7, 30, true, 0);
						sprite.RegisterAnimation(16, 8, 17, 30, true, 0);
					}
					else
					{
						sprite.RegisterAnimation(0, 0, 7, 30, true, 0);
						sprite.RegisterAnimation(18, 18, 27, 30, true, 0);
					}
					sprite.RegisterAnimation(512, 28, 34, 30, true, 0);
					break;
				case 7:
					sprite.RegisterAnimation(0, 0, 19, 30, true, 0);
					sprite.RegisterAnimation(8, 0, 19, 30, true, 0);
					break;
				case 9:
					sprite.RegisterAnimation(0, 0, 6, 30, true, 0);
					sprite.RegisterAnimation(1024, 7, 13, 30, true, 0);
					sprite.RegisterAnimation(4, 14, 18, 30, true, 0);
					sprite.RegisterAnimation(5, 14, 18, 30, true, 0);
					sprite.RegisterAnimation(2048, 19, 23, 30, true, 0);
					sprite.RegisterAnimation(4096, 24, 28, 30, true, 0);
					break;
				case 11:
					sprite.RegisterAnimation(Sine.ID, 0, 9, 30, true, 0);
					sprite.RegisterAnimation(129, 20, 29, 30, true, 0);
					break;
				case 12:
					sprite.RegisterAnimation(0, 1, 1, 30, false, 0);
					sprite.RegisterAnimation(64, 0, 0, 30, false, 0);
					break;
				case 13:
					if (variation == 0)
					{
						sprite.RegisterAnimation(0, 14, 20, 30, true, 0);
						sprite.RegisterAnimation(2, 42, 48, 30, true, 0);
					}
					else
					{
						sprite.RegisterAnimation(0, 28, 34, 30, true, 0);
						sprite.RegisterAnimation(2, 42, 48, 30, true, 0);
					}
					break;
			}
			
			// The padding loops make the index assignments below valid for any non-negative
			// bossIndex.
			while (animations.Count <= bossIndex)
				animations.Add(sprite.animations);
			animations[bossIndex] = sprite.animations;
			
			while (bossTypes.Count <= bossIndex)
				bossTypes.Add(bossType);
			bossTypes[bossIndex] = bossType;
			
			while (textureNames.Count <= bossIndex)
				textureNames.Add("EnemyBullets/pack" + bossType);
			textureNames[bossIndex] = "EnemyBullets/pack" + bossType;
		}
		
		/// <summary>
		/// Empties the bullet list and the animations, but leaves bossTypes and textureNames in
		/// place. After this call, BossPreSetup must run again before anything is created, or
		/// animations[bossIndex] is out of range.
		/// </summary>
		public static void ClearAll()
		{
			for (int i = list.Count-1; i >= 0; i--)
			{
				list[i].Clear();
			}
			
			list.Clear();
			animations.Clear();
		}
		
		/// <summary>
		/// Burns every bullet that overlaps the given sprite; burned bullets are then ignored by
		/// CheckCollision.
		/// </summary>
		public static void FireWave(SpriteAbstract fireWave)
		{
			for (int i = list.Count-1; i >= 0; i--)
			{
				if (list[i].CheckCollision(fireWave))
				{
					list[i].Burn();
				}
			}
		}
		
		public static void BurnAll()
		{
			for (int i = list.Count-1; i >= 0; i--)
			{
				list[i].Burn();
			}
		}
	}
}
