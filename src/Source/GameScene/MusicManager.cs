/*
 * Plays layered music that follows how hurt the bosses are. The constructor picks one of three
 * tracks at random and loads its eleven pieces. Update must be polled: whenever the current piece
 * stops, it plays either a transition to the next intensity (if BossDamaged flagged one and a loop
 * piece has played since) or the other loop piece of the current intensity. Victory and Defeat
 * switch to the end pieces and set completed, which stops further sequencing. Volume comes from
 * settings at construction and on Resume, and externalBlockMusic mutes every piece.
 */
using Microsoft.Xna.Framework.Audio;
using PhoenixForce.Source.GameScene.BossClasses;
using PhoenixForce.Source.Menus;

namespace PhoenixForce.Source.GameScene
{
    class MusicManager
    {
        /// <summary>
        /// Layout: 0 Begin; 1–2 loop A; 3 Trans1; 4–5 loop B; 6 Trans2; 7–8 loop C; 9 End1; 10
        /// End2. For intensity n, the loop pieces are n × 3 + 1 and n × 3 + 2, and the transition
        /// is n × 3 + 3.
        /// </summary>
        SoundEffectInstance[] musicPieces;
        int intensity;
        int intensityLevelUpFlag;
        int currentPiece;
        int delayBeforeIncrease;
        int partProgress;
        bool completed;
        bool playedOnePiece;

        public static bool externalBlockMusic;

        float volume;
        public MusicManager(int nBosses)
        {
            this.musicPieces = new SoundEffectInstance[11];

            string[] musics = { "2", "3", "4" };
            string music = musics[Auxiliar.rand.Next(musics.Length)];
            // Track "2" plays at 0.6 and the others at 0.8.
            switch (music)
            {
                case "2":
                    this.volume = 0.6f;
                    break;
                case "1":
                case "3":
                case "4":
                    this.volume = 0.8f;
                    break;
            }
      
                musicPieces[0] = ResourceManager.ResourceManager.Instance.LoadSound("Music/"+music+"/Begin").CreateInstance();
                musicPieces[1] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/A1").CreateInstance();
                musicPieces[2] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/A2").CreateInstance();
                musicPieces[3] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/Trans1").CreateInstance();
                musicPieces[4] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/B1").CreateInstance();
                musicPieces[5] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/B2").CreateInstance();
                musicPieces[6] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/Trans2").CreateInstance();
                musicPieces[7] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/C1").CreateInstance();
                musicPieces[8] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/C2").CreateInstance();
                musicPieces[9] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/End1").CreateInstance();
                musicPieces[10] = ResourceManager.ResourceManager.Instance.LoadSound("Music/" + music + "/End2").CreateInstance();
                if (MusicManager.externalBlockMusic)
                {
                    for (int i = 0;i < 11; i++)
                    {
                        musicPieces[i].Volume = 0;
                    }
                }
                else
                {
                    for (int i = 0; i < 11; i++)
                    {
                        // The settings value is divided by 3; for example, a setting of 3 with
                        // volume 0.8 gives 0.8.
                        musicPieces[i].Volume = volume * SettingsScreen.settings[1] / 3.0f;
                    }
                }

            
            delayBeforeIncrease = nBosses;
            
        }

        public void Start()
        {
            intensity = 0;
            intensityLevelUpFlag = 0;
            currentPiece = 0;
            musicPieces[currentPiece].Play();
            // Intensity, the pending flag and completed are reset so that a restarted level begins
            // at loop A.
            partProgress = 1;
            completed = false;
        }

        public void Reset()
        {
            Stop();
            Start();
            // Clearing playedOnePiece means a transition after a restart waits until one loop
            // piece has played.
            playedOnePiece = false;
        }

        public void Update()
        {
            // Only a Stopped piece advances the sequence; a paused piece keeps its place.
            if (musicPieces[currentPiece].State == SoundState.Stopped && !completed)
            {
                if (intensityLevelUpFlag != 0 && playedOnePiece)
                {
                    // At intensity 0 this plays piece 3 (Trans1) and raises intensity to 1; at
                    // intensity 1 it plays piece 6.
                    currentPiece = intensity * 3 + 3;
                    intensity++;
                    musicPieces[currentPiece].Play();

                    intensityLevelUpFlag--;
                    this.playedOnePiece = false;
                }
                else
                {
                    // After Begin or a transition, currentPiece is not n × 3 + 1, so the first
                    // loop piece plays first. At intensity 1 coming from piece 3, the order is 4,
                    // 5, 4, and so on.
                    if (currentPiece == (intensity * 3 + 1))
                        currentPiece = intensity * 3 + 2;
                    else
                        currentPiece = intensity * 3 + 1;

                    musicPieces[currentPiece].Play();
                    playedOnePiece = true;
                }

            }
        }

        public void BossDamaged()
        {
            // A new transition is flagged only when none is pending and intensity is below 2, so
            // there are at most two.
            if (intensityLevelUpFlag == 0)
            {
                if (intensity < 2)//exemplo, 3 partes:
                {
                    // Despite its name, this is the average PercentHPLeft across bosses; with no
                    // bosses the float division yields NaN, and no transition is flagged.
                    float maxHP = 0;
                    foreach (Boss b in BossMaker.bosses)
                    {
                        maxHP += b.PercentHPLeft();
                    }
                    maxHP /= BossMaker.bosses.Count;

                    float maxHPHitWhereTransition;
                    switch (intensity)
                    {
                        case 0:
                            maxHPHitWhereTransition = (.8f);
                            break;
                        case 1:
                            maxHPHitWhereTransition = (.4f);
                            break;

                        default:
                            maxHPHitWhereTransition = (.6666666666666667f);
                            break;
                    }

                    // With bosses at 0.9 and 0.6 the average is 0.75, which passes the 0.8
                    // threshold for the first transition; the second transition needs 0.4.
                    if (maxHP <= maxHPHitWhereTransition)
                        this.intensityLevelUpFlag++;
                }
            }
        }

        public void Pause()
        {
            this.musicPieces[currentPiece].Pause();
        }
        public void Resume()
        {
            // This avoids restarting End2 once it has finished; volumes are reapplied afterwards,
            // so settings changed while paused take effect.
            if(currentPiece != 10 || musicPieces[currentPiece].State != SoundState.Stopped)
                this.musicPieces[currentPiece].Resume();

            if (MusicManager.externalBlockMusic)
            {
                for (int i = 0; i < 11; i++)
                {
                    musicPieces[i].Volume = 0;
                }
            }
            else
            {
                for (int i = 0; i < 11; i++)
                {
                    musicPieces[i].Volume = volume * SettingsScreen.settings[1] / 3.0f;
                }
            }
        }
        public void Stop()
        {
            this.musicPieces[currentPiece].Stop();
        }

        public void Victory()
        {
            this.musicPieces[currentPiece].Stop();
            // Setting completed keeps Update from queuing more pieces after the end piece.
            currentPiece = 10;
            this.musicPieces[10].Play();
            completed = true;
        }
        public void Defeat()
        {
            this.musicPieces[currentPiece].Stop();
            currentPiece = 9;
            this.musicPieces[9].Play();
            completed = true;
        }

        public void Clear()
        {
            this.musicPieces[currentPiece].Stop();
            // All eleven instances are disposed, so this manager cannot play again.
            for (int i = 0; i <= 10; ++i)
            {
                this.musicPieces[i].Stop();
                this.musicPieces[i].Dispose();
            }

        }
    }
}
