#!/usr/bin/env python3
"""Writes the game's placeholder content: plain-colour textures, sprite-sheet
descriptors and short silences, as .xnb files that MonoGame's ContentManager
loads (LZ4-compressed, DesktopGL). Run from the repository root.
Fonts are built apart with dotnet-mgcb from tools/fonts.mgcb."""
import os, struct

TEXTURE_READER = b"Microsoft.Xna.Framework.Content.Texture2DReader, Microsoft.Xna.Framework.Graphics, Version=4.0.0.0, Culture=neutral, PublicKeyToken=842cf8be1de50553"
SOUND_READER = b"Microsoft.Xna.Framework.Content.SoundEffectReader"


def varint(n):
    out = bytearray()
    while n >= 0x80:
        out.append(n & 0x7F | 0x80)
        n >>= 7
    return bytes(out + bytes([n]))


def lz4_length(n):
    out = bytearray()
    while n >= 255:
        out.append(255)
        n -= 255
    return bytes(out + bytes([n]))


def lz4_repeating(head, unit, count, trailer=b""):
    """LZ4 block of head + unit*count + trailer: literals, one match repeating the unit, closing literals."""
    literals = head + unit
    match = len(unit) * (count - 1) - 5
    out = bytearray([(min(len(literals), 15) << 4) | min(match - 4, 15)])
    if len(literals) >= 15:
        out += lz4_length(len(literals) - 15)
    out += literals + struct.pack("<H", len(unit))
    if match - 4 >= 15:
        out += lz4_length(match - 4 - 15)
    tail = (unit * 5)[-5:] + trailer
    out.append(min(len(tail), 15) << 4)
    if len(tail) >= 15:
        out += lz4_length(len(tail) - 15)
    return bytes(out + tail)


def xnb(reader, head, unit, count, trailer=b""):
    payload = varint(1) + varint(len(reader)) + reader + struct.pack("<i", 0) + varint(0) + varint(1) + head
    body = lz4_repeating(payload, unit, count, trailer)
    size = 14 + len(body)
    return b"XNBd" + bytes([5, 0x40]) + struct.pack("<II", size, len(payload) + len(unit) * count + len(trailer)) + body


def write(path, data):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(data)


def texture(name, w, h, rgb, frames=0, region=lambda frame: 0, alpha=255):
    """One plain colour, or side by side a region of each colour in a list; frame i shows region(i).
    A translucent texture's colours are premultiplied by its alpha, as SpriteBatch's AlphaBlend expects."""
    colours = rgb if isinstance(rgb, list) else [rgb]
    row = b"".join((bytes(v * alpha // 255 for v in c) + bytes([alpha])) * w for c in colours)
    head = struct.pack("<iIIII", 0, w * len(colours), h, 1, len(row) * h)
    write("Content/1.0/%s.xnb" % name, xnb(TEXTURE_READER, head, row, h))
    if frames:
        rows = "".join('<f x="%d" y="0" width="%d" height="%d"/>\n' % (w * region(i), w, h) for i in range(frames))
        with open("Content/1.0/%sxml.xml" % name, "w") as f:
            f.write("<frames>\n%s</frames>\n" % rows)


def sound(name, seconds=0.1, rate=22050):
    fmt = struct.pack("<HHIIHHH", 1, 1, rate, rate * 2, 2, 16, 0)
    samples = int(rate * seconds)
    head = struct.pack("<I", len(fmt)) + fmt + struct.pack("<I", samples * 2)
    tail = struct.pack("<iii", 0, samples, int(seconds * 1000))
    write("Content/SFX/%s.xnb" % name, xnb(SOUND_READER, head, b"\0\0", samples, tail))


BLACK, WHITE = (0, 0, 0), (255, 255, 255)
MENU, BUTTON, MARK = (40, 40, 90), (60, 160, 80), (150, 110, 40)
BOSS, BULLET, PLAYER = (190, 50, 50), (250, 170, 30), (70, 120, 230)

# screens and menus
texture("Splash/norsatecGames", 1366, 768, (20, 20, 30))
texture("Splash/loadingBar", 600, 16, (230, 200, 60))
texture("StartScreen/startScreen", 1366, 768, MENU)
texture("StartScreen/phoenixForceTitle", 560, 120, (220, 90, 30))
texture("Transition/leftGate", 683, 768, (90, 70, 50))
texture("Fade/black", 40, 40, BLACK)
for b, w, h in [("play", 120, 120), ("greenlight", 150, 120), ("menu", 120, 120), ("settings", 110, 110),
                ("replay", 120, 120), ("levelButton", 70, 70), ("upArrow", 100, 100), ("downArrow", 100, 100),
                ("leftArrow", 100, 100), ("rightArrow", 100, 100), ("challenge", 140, 90),
                ("challengeLocked", 140, 90), ("fbLike", 140, 70), ("twitterLike", 140, 70), ("label", 190, 60),
                ("facebook", 260, 64), ("purchaseButton", 180, 90)]:
    texture("Buttons/" + b, w, h, BUTTON)
texture("Buttons/phoenixButtons", 110, 110, [(90, 90, 90), (200, 120, 60)], 18, lambda frame: 0 if frame % 3 == 0 else 1)
texture("Buttons/switchButton", 100, 56, [(90, 90, 90), (40, 100, 50), (50, 130, 65), BUTTON], 4, lambda frame: frame)
for world, (w, h) in enumerate([(1400, 1700), (1400, 1700), (1400, 1400), (1800, 1500)]):
    texture("WorldMap/map%d" % world, w, h, [(40, 90, 40), (120, 100, 60), (60, 100, 130), (90, 60, 90)][world])
texture("WorldMap/levelButtonLock", 70, 70, (90, 90, 90))
texture("WinScreen/frame", 480, 740, (70, 50, 40))
texture("WinScreen/levelMark", 300, 56, MARK)
texture("WinScreen/prizeMark", 260, 48, MARK)
texture("WinScreen/clockMark", 200, 48, MARK)
texture("WinScreen/star", 100, 100, (250, 220, 40), 20)
for prize, frames in [(1, 19), (2, 18), (3, 17), (4, 17)]:
    texture("WinScreen/prize%d" % prize, 90, 90, (80, 200, 220), frames)
for phoenix in range(1, 6):
    texture("PreLevel/phoenix%d" % phoenix, 110, 110, (230, 100, 40), 14)
    texture("Player/phoenix%d" % phoenix, 80, 80, PLAYER, 45)
    texture("Player/bullets%d" % phoenix, 10, 24, (140, 220, 255), 2)
texture("PreLevel/lightEffect", 360, 360, (90, 80, 50), alpha=85)
texture("PreLevel/levelCircle", 36, 36, MARK)
texture("BuyCoins/walletMark", 200, 48, MARK)
texture("LoseScreen/lifeIcon", 100, 90, (200, 40, 60))
for backdrop in range(4):
    texture("Background/Landscape/backdrop%d" % backdrop, 1366, 768, [(20, 40, 70), (50, 30, 30), (30, 50, 30), (40, 40, 40)][backdrop])
texture("Controls/crossMark", 30, 30, WHITE)
texture("Controls/mouseHint", 300, 80, (200, 200, 200))
for particle in range(7):
    texture("Particles/particle%d" % particle, 6, 6, BULLET)

# battle
texture("Player/playerHitBox", 24, 24, (120, 170, 255))
texture("Player/powerBar", 60, 6, (90, 220, 90))
texture("Player/fireWave", 240, 240, (250, 110, 20), 13)
texture("Player/shield", 140, 140, (120, 220, 120), 28)
texture("Player/iceSpike", 24, 60, (170, 230, 255), 8)
boss_frames = {0: 70, 1: 60, 2: 70, 3: 80, 4: 70, 5: 70, 6: 58, 7: 62, 8: 80, 9: 60, 10: 90, 11: 70, 12: 70, 13: 70}
for boss, frames in boss_frames.items():
    texture("Boss/%d" % boss, 200, 160, BOSS, frames)
texture("Boss/lifeBar", 140, 8, (240, 40, 40))
texture("Boss/hasteEffect", 240, 240, (255, 240, 120))
for pack, frames in {0: 5, 2: 64, 4: 24, 5: 3, 6: 35, 7: 20, 8: 38, 9: 29, 10: 4, 11: 40, 12: 2, 13: 49}.items():
    texture("EnemyBullets/pack%d" % pack, 16, 16, BULLET, frames)
texture("EnemyBullets/laserPack", 6, 16, (255, 60, 200), 50)
texture("EnemyBullets/chainPack", 16, 16, (180, 180, 255), 26)
texture("EnemyBullets/bossShield", 180, 180, (150, 130, 110), 6)
texture("EnemyBullets/tongue", 20, 300, (230, 90, 120))
texture("EnemyBullets/superChain", 12, 12, (160, 160, 160))
texture("EnemyBullets/superChain2", 12, 12, (160, 120, 80))

# sounds
for s in ["Transition/gateSFX1", "Transition/gateSFX2", "Music/menuSong", "Buttons/SFX1", "Buttons/SFX2",
          "Buttons/whoosh", "Boss/rockShieldBreaks", "Boss/rockShieldDamage", "EnemyBullets/fireBallExplode",
          "EnemyBullets/pixieShot", "EnemyBullets/spitMix", "EnemyBullets/laserFire", "EnemyBullets/chainBreak",
          "Player/explosion", "Player/powerUp", "Player/firewave", "Player/gastShield", "Player/iceSpike",
          "Player/freezing", "Loot/prize", "Pause/beep", "WinScreen/win"]:
    sound(s)
for song in "234":
    for piece in ["Begin", "A1", "A2", "Trans1", "B1", "B2", "Trans2", "C1", "C2", "End1", "End2"]:
        sound("Music/%s/%s" % (song, piece), 1.0)
for boss in range(14):
    for s in ["vocal", "vocalB", "death", "attack"] + (["attackB"] if boss in (0, 2, 4, 6, 8, 11, 12, 13) else []):
        sound("Boss/%d%s" % (boss, s))
