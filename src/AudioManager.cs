/*
 * Keeps one persistent AudioManager that owns two effect sources and one looping music source,
 * loads clips from Resources into name-keyed maps, and plays them by name. The Instance getter
 * builds the object tree on first use, and Awake then wires up the sources and preloads clips, so
 * the maps exist before any play call. Each effect goes to one of the two sources by its stored
 * priority, and music replaces the single music clip. The sfxOff and bgmOff flags gate playback
 * until the Start methods clear them, and helper methods pick random variants of a sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake of the first AudioManager; any later copy sees it non-null and destroys itself.
    /// </summary>
    private static AudioManager sInstance;
    public static AudioManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                // The children get the exact names that Awake looks up with transform.Find, so
                // Awake reuses these sources instead of adding new ones; the local AudioSource
                // variables here are never stored.
                GameObject gameObject = new GameObject("_AudioMananger");
                GameObject SFX_Go = new GameObject("_SFXSource");
                GameObject SFX_Go2 = new GameObject("_SFXSource2");
                GameObject BGM_Go = new GameObject("_BGMSource");

                SFX_Go.transform.SetParent(gameObject.transform);
                SFX_Go2.transform.SetParent(gameObject.transform);
                BGM_Go.transform.SetParent(gameObject.transform);

                AudioSource sfxSource = SFX_Go.AddComponent<AudioSource>();
                AudioSource sfxSource2 = SFX_Go2.AddComponent<AudioSource>();
                AudioSource bgmSource = BGM_Go.AddComponent<AudioSource>();
                sfxSource.playOnAwake = false;
                sfxSource2.playOnAwake = false;
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;

                // AddComponent runs Awake at once on this active object, so sInstance, the sources
                // and the maps are all ready by the time the getter returns.
                sInstance = gameObject.AddComponent<AudioManager>();
            }
            return sInstance;
        }
    }

    public AudioSource sfxSource;
    public AudioSource sfxSource2;
    public AudioSource bgmSource;

    /// <summary>
    /// When true, PlaySFX returns before loading or playing anything; SFXStop sets it and SFXStart
    /// clears it.
    /// </summary>
    public bool sfxOff;
    /// <summary>
    /// When true, PlayBGM still sets the clip and volume but does not play, and the pause and stop
    /// methods do nothing; BGMStop sets it and BGMStart clears it.
    /// </summary>
    public bool bgmOff;
    public float sfxPitch = 1f;

    //효과음, BGM 리스트
    Dictionary<string, Audio> sfxMap;
    /// <summary>
    /// Keyed by the clip's file name under Sound/BGM or Sound/SFX in Resources; a name enters a map
    /// only after its clip loads.
    /// </summary>
    Dictionary<string, Audio> bgmMap;

    public void SetSFXPitch(float ratio)
    {
        sfxPitch = ratio;
        sfxSource.pitch = sfxPitch;
        sfxSource2.pitch = sfxPitch;
    }

    void Awake()
    {
        // Only the first instance survives and is kept across scene loads by DontDestroyOnLoad;
        // any later AudioManager destroys its whole GameObject.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);

            // 효과음 재생기
            Transform sfxTr = transform.Find("_SFXSource");
            Transform sfxTr2 = transform.Find("_SFXSource2");

            //BGM 재생기
            Transform bgmTr = transform.Find("_BGMSource");

            // A child found by name is reused; otherwise a new one is made, so a manager placed
            // without children still gets all three sources.
            if (sfxTr == null)
            {
                GameObject gameObjectSfxChild = new GameObject("_SFXSource");
                gameObjectSfxChild.transform.SetParent(transform);
                sfxSource = gameObjectSfxChild.AddComponent<AudioSource>();
                sfxSource.playOnAwake = false;
            }
            else
            {
                sfxSource = sfxTr.GetComponent<AudioSource>();
                sfxSource.playOnAwake = false;
            }
            if (sfxTr2 == null)
            {
                GameObject gameObjectSfxChild2 = new GameObject("_SFXSource2");
                gameObjectSfxChild2.transform.SetParent(transform);
                sfxSource2 = gameObjectSfxChild2.AddComponent<AudioSource>();
                sfxSource2.playOnAwake = false;
            }
            else
            {
                sfxSource2 = sfxTr2.GetComponent<AudioSource>();
                sfxSource2.playOnAwake = false;
            }

            if (bgmTr == null)
            {
                GameObject gameObjectBgmChild = new GameObject("_BGMSource");
                gameObjectBgmChild.transform.SetParent(transform);
                bgmSource = gameObjectBgmChild.AddComponent<AudioSource>();
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;
            }
            else
            {
                bgmSource = bgmTr.GetComponent<AudioSource>();
                bgmSource.playOnAwake = false;
                bgmSource.loop = true;
            }

            // Unity treats 0 as the highest AudioSource priority and 256 as the lowest, so music
            // is kept over effects, and sfxSource is kept over sfxSource2 when voices run short.
            sfxSource2.priority = 128;
            sfxSource.priority = 10;
            bgmSource.priority = 0;

            sfxMap = new Dictionary<string, Audio>();
            bgmMap = new Dictionary<string, Audio>();

            // LoadSound fills both maps, so it must stay after they are created.
            LoadSound();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Returns true only when the clip was loaded and added by this call; an already registered
    /// name or a missing resource returns false and leaves the map unchanged, so a stored volume is
    /// never overwritten.
    /// </summary>
    public bool ReadyBGM(string name, float volume = 1.0f)
    {
        if (!bgmMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/BGM/" + name);
            if (clip != null)
            {
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;
                bgmMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// priority picks the source in PlaySFX: 1 uses sfxSource and 2 uses sfxSource2, with 2 as the
    /// default.
    /// </summary>
    public bool ReadySFX(string name, float volume = 1.0f, int priority = 2)
    {
        if (!sfxMap.ContainsKey(name))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sound/SFX/" + name);
            if (clip != null)
            {
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;
                audio.priority = priority;
                sfxMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A volume of 99 means none was given, and the volume stored by ReadyBGM is used; any other
    /// value is clamped to 0..1. Example: PlayBGM("main") uses the 0.6 from LoadSound, while
    /// PlayBGM("main", 1.5f) plays at 1.
    /// </summary>
    public void PlayBGM(string name, float volume = 99.0f)
    {
        if (!bgmMap.ContainsKey(name))
        {
            //bgm이 등록 되어있지 않으면
            if (ReadyBGM(name))
            {
                //bmg 오브젝트 출력
                bgmSource.clip = bgmMap[name].clip;
                if (volume != 99.0f)
                {
                    bgmSource.volume = Mathf.Clamp01(volume);
                }
                else
                {
                    bgmSource.volume = bgmMap[name].volume;
                }
                // Returning after the clip is assigned lets BGMStart play this clip later, even
                // though it was requested while music was off.
                if (bgmOff == true)
                {
                    return;
                }

                bgmSource.Play();
            }
        }
        else
        {
            //bmg 오브젝트 출력
            bgmSource.clip = bgmMap[name].clip;
            if (volume != 99.0f)
            {
                bgmSource.volume = Mathf.Clamp01(volume);
            }
            else
            {
                bgmSource.volume = bgmMap[name].volume;
            }
            if (bgmOff == true)
            {
                return;
            }
            bgmSource.Play();
        }
    }

    /// <summary>
    /// An unregistered name is loaded on the fly with priority 2, so it goes to sfxSource2; a
    /// stored priority other than 1 or 2 matches no case and plays nothing.
    /// </summary>
    public void PlaySFX(string name)
    {
        if (sfxOff == true)
        {
            return;
        }

        if (!sfxMap.ContainsKey(name))
        {
            //sfx가 등록 되어있지 않으면
            if (ReadySFX(name))
            {
                switch (sfxMap[name].priority)
                {
                    case 1:
                        // PlayOneShot layers the clip over sounds already playing on the source,
                        // so repeated effects overlap instead of cutting each other off.
                        sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                    case 2:
                        sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                }
            }
        }
        else
        {
            switch (sfxMap[name].priority)
            {
                case 1:
                    sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
                case 2:
                    sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
            }
        }
    }

    public void PauseBGM()
    {
        if (bgmOff == true)
        {
            return;
        }
        if (bgmSource.isPlaying)
        {
            bgmSource.Pause();
        }
    }

    public void UnPauseBGM()
    {
        if (bgmOff == true)
        {
            return;
        }
        // UnPause runs only when nothing is playing, so calling it during playback has no effect.
        if (!bgmSource.isPlaying)
        {
            bgmSource.UnPause();
        }
    }

    /// <summary>
    /// Stops only if the current music clip is the one registered under name; an unknown name or a
    /// different clip leaves playback alone.
    /// </summary>
    public void StopBGM(string name)
    {
        if (bgmOff == true)
        {
            return;
        }

        if (bgmMap.ContainsKey(name))
        {
            if (bgmSource.clip == bgmMap[name].clip)
            {
                if (bgmSource.isPlaying)
                {
                    bgmSource.Stop();
                }
            }
        }
    }

    public void StopBGM()
    {
        if (bgmOff == true)
        {
            return;
        }
        if (bgmSource.isPlaying)
        {
            bgmSource.Stop();
        }
    }


    /// <summary>
    /// Stops music regardless of the flag and sets bgmOff, which blocks playing, pausing and
    /// stopping through the other methods until BGMStart.
    /// </summary>
    public void BGMStop()
    {
        bgmSource.Stop();
        bgmOff = true;
    }

    /// <summary>
    /// Stops both effect sources and sets sfxOff, so PlaySFX returns at once until SFXStart clears it.
    /// </summary>
    public void SFXStop()
    {
        sfxSource.Stop();
        sfxSource2.Stop();
        sfxOff = true;
    }

    /// <summary>
    /// Play restarts the last assigned clip from its beginning rather than resuming it; with no
    /// clip yet, only the flag is cleared.
    /// </summary>
    public void BGMStart()
    {
        if (bgmSource.clip != null)
        {
            bgmSource.Play();
        }
        bgmOff = false;
    }
    public void SFXStart()
    {
        sfxOff = false;
    }

    /// <summary>
    /// Preloads every effect with its volume and priority, and the main music at 0.6; a missing
    /// clip just returns false and is skipped. Only character_hit, chargeskill and healball_heal
    /// use priority 1 and so play on sfxSource.
    /// </summary>
    void LoadSound()
    {
        ReadySFX("archer_skill", 1.0f);
        ReadySFX("arcmage_blizzard", 1.0f);
        ReadySFX("arcmage_meteor", 1.0f);
        ReadySFX("ball_explosion", 1.0f);
        ReadySFX("berserker_skill2", 1.0f);
        ReadySFX("block_break", 0.7f);
        ReadySFX("block_hit", 1.0f);
        ReadySFX("block_invincible_hit", 1.0f);
        ReadySFX("block_tele", 0.6f);
        ReadySFX("card_heal", 1.0f);
        ReadySFX("character_ballcollision_1", 1.0f);
        ReadySFX("character_ballcollision_2", 1.0f);
        ReadySFX("character_die", 1.0f);
        ReadySFX("character_footstep_01", 1.0f);
        ReadySFX("character_footstep_02", 1.0f);
        ReadySFX("character_footstep_03", 1.0f);
        ReadySFX("character_footstep_04", 1.0f);
        ReadySFX("character_footstep_05", 1.0f);
        ReadySFX("character_footstep_06", 1.0f);
        ReadySFX("character_footstep_07", 1.0f);
        ReadySFX("character_footstep_08", 1.0f);
        ReadySFX("character_footstep_09", 1.0f);
        ReadySFX("character_footstep_10", 1.0f);
        ReadySFX("character_get_coin", 1.0f);
        ReadySFX("character_get_coin1", 1.0f);
        ReadySFX("character_get_coin2", 1.0f);
        ReadySFX("character_hit", 1.0f, 1);
        ReadySFX("chargeskill", 1.0f, 1);
        ReadySFX("common_throw_01", 1.0f);
        ReadySFX("common_throw_02", 1.0f);
        ReadySFX("common_throw_03", 1.0f);
        ReadySFX("druid_skill", 1.0f);
        ReadySFX("enemy_hit_01", 1.0f);
        ReadySFX("enemy_hit_02", 1.0f);
        ReadySFX("gameover", 1.0f);
        ReadySFX("get_coin", 1.0f);
        ReadySFX("goblin_rocket_explosion", 1.0f);
        ReadySFX("goblin_rocket_fire", 1.0f);
        ReadySFX("golem_charge", 1.0f);
        ReadySFX("golem_rock_hit", 1.0f);
        ReadySFX("golem_rock_generate", 1.0f);
        ReadySFX("golem_shock_01", 1.0f);
        ReadySFX("golem_shock_02", 1.0f);
        ReadySFX("golem_shock_03", 1.0f);
        ReadySFX("golem_shock_04", 1.0f);
        ReadySFX("golem_shock_hit", 1.0f);
        ReadySFX("healball_heal", 1.0f, 1);
        ReadySFX("mageknight_melee", 1.0f);
        ReadySFX("mimic_charge", 1.0f);
        ReadySFX("mimic_invincible", 1.0f);
        ReadySFX("muse_skill", 1.0f);
        ReadySFX("reaper_suddendeath", 1.0f);
        ReadySFX("reaper_temp01", 1.0f);
        ReadySFX("reaper_temp02", 1.0f);
        ReadySFX("skull_jump", 1.0f);
        ReadySFX("skull_shieldhit1", 1.0f);
        ReadySFX("skull_shieldhit2", 1.0f);
        ReadySFX("skull_shieldhit3", 1.0f);
        ReadySFX("skull_shieldhit4", 1.0f);
        ReadySFX("skull_shieldhit5", 1.0f);
        ReadySFX("skull_shieldhit6", 1.0f);
        ReadySFX("skull_spawn", 1.0f);
        ReadySFX("slime_fire_01", 1.0f);
        ReadySFX("slime_fire_02", 1.0f);
        ReadySFX("slime_fire_03", 1.0f);
        ReadySFX("slime_mucus_hit", 1.0f);
        ReadySFX("stage_clear01", 1.0f);
        ReadySFX("stage_clear02", 1.0f);
        ReadySFX("stage_treemove2", 1.0f);
        ReadySFX("stage_treemove", 1.0f);
        ReadySFX("ui_card_disappear", 1.0f);
        ReadySFX("ui_card_riffle_1", 1.0f);
        ReadySFX("ui_card_riffle_2", 1.0f);
        ReadySFX("ui_card_select", 1.0f);
        ReadySFX("ui_card_unroll", 1.0f);
        ReadySFX("ui_card_unselect", 1.0f);
        ReadySFX("ui_click_01", 1.0f);
        ReadySFX("ui_click_02", 1.0f);
        ReadySFX("ui_click_03", 1.0f);
        ReadySFX("ui_click_04", 1.0f);
        ReadySFX("ui_gamestart", 1.0f);
        ReadySFX("ui_inapp_getcoin", 1.0f);
        ReadySFX("ui_inapp_purchase", 1.0f);
        ReadySFX("ui_scorescene", 1.0f);
        ReadySFX("ui_setting", 1.0f);
        ReadySFX("ui_skill_use", 1.0f);
        ReadyBGM("main", 0.6f);
    }

    public void SlimeFire()
    {
        // Random.Range with int arguments excludes the upper bound, so 0..2 picks each of the
        // three variants with equal chance.
        int ran = Random.Range(0, 3);
        switch (ran)
        {
            case 0:
                PlaySFX("slime_fire_01");
                break;

            case 1:
                PlaySFX("slime_fire_02");
                break;

            case 2:
                PlaySFX("slime_fire_03");
                break;
        }
    }
    public void EnemyHitSound()
    {
        int ran = Random.Range(0, 2);
        switch (ran)
        {
            case 0:
                PlaySFX("enemy_hit_01");
                break;

            case 1:
                PlaySFX("enemy_hit_02");
                break;
        }
    }
    public void ThrowSound()
    {
        int ran = Random.Range(0, 3);
        switch (ran)
        {
            case 0:
                PlaySFX("common_throw_01");
                break;

            case 1:
                PlaySFX("common_throw_02");
                break;

            case 2:
                PlaySFX("common_throw_03");
                break;
        }
    }

    public void CardSelectSound()
    {
        PlaySFX("ui_card_select");
    }
    public void CardUnSelectSound()
    {
        PlaySFX("ui_card_unselect");
    }

    /// <summary>
    /// Range(0, 4) yields 0 to 3, one value per click variant.
    /// </summary>
    public void ButtonClick()
    {
        int ran = Random.Range(0, 4);
        switch (ran)
        {
            case 0:
                PlaySFX("ui_click_01");
                break;

            case 1:
                PlaySFX("ui_click_02");
                break;

            case 2:
                PlaySFX("ui_click_03");
                break;

            case 3:
                PlaySFX("ui_click_04");
                break;
        }
    }
}
