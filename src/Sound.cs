/*
 * Static helpers that load audio clips by path and play them as 3D sound objects, background music
 * or 2D interface sounds. Most effect playback goes through CreateSoundEffect into AddAudioSource.
 * AddAudioSource loads the clip with GetAudioClip, configures an AudioSource from the scene's
 * GlobalSoundSettings and the saved volume settings, then starts it and registers the object with
 * that manager. Callers then place the returned object at a world point, offset from a character,
 * or under a speaker or the sound listener. The manager is looked up on a scene object named
 * "SoundCtr"; if it is missing, or its sound switch is off, no effect is created. Names starting
 * with "@" are turned into concrete clip names from a character's surface state and an optional
 * random number range.
 */
using UnityEngine;
using System;
using System.Linq;
using System.IO;
using Lemon;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Newtonsoft.Json;
using Assets.Scripts.Model.Logic;
using Assets.Scripts;

public class Sound
{
    //在指定世界坐标播放音效
    public static GameObject PlaySoundEffect(string ResName, Vector3 worldpos, bool repeatPlay = true, string lodeAddress = "SoundClips/", float volumeRatio = 1f, float maxDistance = 0, float minDistance = -1)
    {
        // An empty name returns null before any GameObject is created.
        if (string.IsNullOrEmpty(ResName))
            return null;

        // The effect is not looped and has no fast fading. It is moved to worldpos only after the
        // clip was found, so a failed load returns null with nothing positioned.
        GameObject obj = CreateSoundEffect(ResName, repeatPlay, lodeAddress, volumeRatio, false, false, maxDistance, minDistance);
        if (obj == null)
            return null;

        obj.transform.position = worldpos;
        return obj;
    }

    /// <summary>
    /// 目前仅用于角色动作中的音效播放
    /// </summary>
    /// <param name="ResName">要播放声音的名称（动作的名称）</param>
    /// <param name="obj">角色对象本身(音效播放在其位置)</param>
    /// <param name="x">声音添加位置的坐标x</param>
    /// <param name="y">声音添加位置的坐标y</param>
    /// <param name="z">声音添加位置的坐标z</param>
    /// <param name="LodeAddress">音效文件夹的路径</param>
    /// <returns></returns>
    public static GameObject PlaySoundEffect(string ResName, GameObject obj, bool repeatPlay = true, string LodeAddress = "SoundClips/", float x = 0, float y = 0, float z = 0, float volumeRatio = 1f,
        bool needCharName = true, bool isLoop = false, float maxDistance = 0, float minDistance = -1)
    {
        if (string.IsNullOrEmpty(ResName))
            return null;

        // An "@" name is a template. The text before the first underscore is the base name, and an
        // optional "min-max" after it picks a random numbered variant. Names without "@" are used
        // as the literal clip name.
        if (ResName.StartsWith("@"))
        {
            CharCtr ctr = obj.GetComponent<CharCtr>();

            string soundName = string.Empty;
            if (ctr != null)
            {
                // These are prefix tests, so "@RunStop" and "@JumpFromWall" are also caught by
                // "@Run" and "@Jump". Movement sounds get the character's ground type appended,
                // e.g. "@Walk_1-3" on ground type X becomes "Walk_X" before the variant number is
                // added.
                if (ResName.StartsWith("@Run") || ResName.StartsWith("@RunStop") || ResName.StartsWith("@Walk") || ResName.StartsWith("@Jump") || ResName.StartsWith("@Fall") || ResName.StartsWith("@ClimbEnd") || ResName.StartsWith("@Landing"))
                {
                    // Jumping off a wall uses the landing sound for the wall's mirror type instead
                    // of the ground type.
                    if (ResName.StartsWith("@JumpFromWall"))
                        soundName = "Landing_" + ctr.CurrentMirrorWallType;
                    else
                        soundName = ResName.Split('_')[0].TrimStart('@') + "_" + ctr.CurrentGroundType;
                }
                else if (ResName == "@ClimbUp1" || ResName == "@ClimbUp2" || ResName == "@ClimbDown1" || ResName == "@ClimbDown2")
                {
                    soundName = ResName.Split('_')[0].TrimStart('@') + "_" + ctr.CurrentLadderType;
                }

                else
                {
                    // Any other "@" name keeps only its base name, with no surface suffix.
                    soundName = ResName.Split('_')[0].TrimStart('@');
                }

                // Prefixing the role name selects a character-specific clip, e.g. role R and
                // "Run_X" give "R_Run_X".
                if (needCharName)
                {
                    soundName = ctr.m_RoleName + "_" + soundName;
                }
            }
            else
            {
                // Without a CharCtr, no surface type or role name can be added, so only the base
                // name is used.
                soundName = ResName.Split('_')[0].TrimStart('@');
            }

            string tag = null;

            // The tag is the text between the first and second underscores. With no underscore it
            // stays null and no number is appended.
            if (ResName.IndexOf('_') != -1)
            {
                tag = ResName.Split('_')[1];
            }

            if (!string.IsNullOrEmpty(tag) && tag.IndexOf('-') != -1)
            {
                string[] tags = tag.Split('-');
                // Random.Range on ints excludes the upper bound, hence the +1: tag "1-4" yields 1,
                // 2, 3 or 4, so "Run_X" may become "Run_X3". A tag without '-' is ignored.
                int index = UnityEngine.Random.Range(int.Parse(tags[0]), int.Parse(tags[1]) + 1);

                soundName += index;
            }

            ResName = soundName;
        }

        GameObject soundeffect = CreateSoundEffect(ResName, repeatPlay, LodeAddress, volumeRatio, false, isLoop, maxDistance, minDistance);
        if (soundeffect == null)
            return null;

        // The effect is left unparented, so it stays where it was emitted while the character
        // moves on. The x, y, z offset is added in world axes, not the character's local axes.
        soundeffect.transform.parent = null;
        soundeffect.transform.position = obj.transform.position + new Vector3(x, y, z);

        return soundeffect;
    }

    //创建通用音效，如剑砍落地，剑与剑的碰撞
    public static GameObject CreateSoundEffect(string soundName, bool repeatPlay, string address = "SoundClips/", float volumeRatio = 1f, bool fastfading = false, bool isLoop = false, float maxDistance = 0, float minDistance = -1)
    {
        // Each call creates a fresh object. If AddAudioSource returns null, the object is
        // destroyed again, so a null result leaves nothing behind.
        GameObject obj = new GameObject();

        obj.name = "SoundEffObj";
        AudioClip clip = AddAudioSource(obj, soundName, address, repeatPlay, true, isLoop, volumeRatio, fastfading, maxDistance, minDistance);
        if (clip == null)
        {
            GameObject.DestroyObject(obj);

            return null;
        }
        return obj;
    }

    //统一添加AudioSource组件的过程
    //本方法还负责创建SoundCtr对象，用于控制音效的周期
    public static AudioClip AddAudioSource(GameObject soundobj, string soundName, string address, bool repeatPlay = false, bool addSoundCtr = true, bool isloop = false, float volumeRatio = 1f, bool fastfading = false, float maxDistance = 0, float minDistance = -1)
    {
        // The lookup path is simply address followed by soundName, e.g. "SoundClips/" + "Hit1".
        AudioClip clip = GetAudioClip(address + soundName);

        if (clip == null)
            return null;

        GlobalSoundSettings SoundMgr = GetSoundMgr();

        // A missing manager or a disabled sound switch returns null just like a missing clip, so
        // CreateSoundEffect discards the object.
        if (SoundMgr == null || SoundMgr.SoundSwitch == false)
            return null;

        // PlayUISoundClip passes false here and adds SoundCtr itself after configuring the source.
        if (addSoundCtr)
            soundobj.AddComponent<SoundCtr>();

        AudioSource soundSource = soundobj.GetComponent<AudioSource>();
        if (soundSource == null)
        {
            soundSource = soundobj.AddComponent<AudioSource>();
        }
        soundSource.clip = clip;
        // Effect volume is the product of main, effect and per-call ratio, e.g. 0.8 × 0.5 × 1 =
        // 0.4. A ratio of 0 still plays the clip, but silently.
        soundSource.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.EffetVolume * volumeRatio;
        soundSource.panStereo = SoundMgr.StereoPan;
        soundSource.pitch = SoundMgr.Pitch;
        soundSource.dopplerLevel = 0;
        // Fully 3D, so the distance rolloff set below applies.
        soundSource.spatialBlend = 1f;

        soundSource.rolloffMode = AudioRolloffMode.Custom;
        // -1 and 0 act as "use default" markers: minDistance becomes 3 and maxDistance 15 unless
        // the caller supplied other values.
        if (minDistance == -1)
            soundSource.minDistance = 3;
        else
            soundSource.minDistance = minDistance;

        if (maxDistance != 0)
            soundSource.maxDistance = maxDistance;
        else
            soundSource.maxDistance = 15;

        soundSource.spread = 0;
        soundSource.playOnAwake = false;
        soundSource.loop = isloop;

        AnimationCurve fallOffCurve = new AnimationCurve();

        // The Custom mode set above only survives when fastfading is true. Otherwise rolloff is
        // linear between the min and max distances.
        if (!fastfading)
        {
            soundSource.rolloffMode = AudioRolloffMode.Linear;
        }
        else
        {
            // Fast fading ignores the caller's distances and uses a fixed 1 to 5 range with a
            // hand-shaped curve.
            soundSource.minDistance = 1;
            soundSource.maxDistance = 5;

            // The curve holds value 1 up to time 1, then falls through 0.354 and 0.152 to 0 at
            // time 5.
            fallOffCurve.AddKey(new Keyframe() { inTangent = 0f, time = 0, value = 1 });
            fallOffCurve.AddKey(new Keyframe()
            {
                inTangent = 0f,
                outTangent = -0.4712389f,
                time = 1f,
                value = 1
            });
            fallOffCurve.AddKey(new Keyframe()
            {
                inTangent = -0.22689281f,
                outTangent = -0.22689281f,
                time = 2.787f,
                value = 0.354f
            });
            fallOffCurve.AddKey(new Keyframe()
            {
                inTangent = -0.13962634f,
                outTangent = -0.13962634f,
                time = 3.795f,
                value = 0.152f
            });
            fallOffCurve.AddKey(new Keyframe()
            {
                inTangent = -0.005235988f,
                time = 5f,
                value = 0f
            });

            soundSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, fallOffCurve);
        }

        // When repeatPlay is false, the sound is skipped if any registered sound has a clip with
        // the same name. Because clip names are compared, the same clip requested on different
        // objects still counts as a duplicate.
        bool dumplicated = false;
        if (!repeatPlay)
        {
            for (int i = 0; i < SoundMgr.GetPlayingSounds().Count; i++)
            {
                GameObject tmpobj = SoundMgr.GetPlayingSounds()[i] as GameObject;
                // Each registered entry is expected to be a GameObject carrying an AudioSource
                // with a clip set.
                if (tmpobj.GetComponent<AudioSource>().clip.name == soundSource.clip.name)
                {
                    dumplicated = true;
                    break;
                }
            }
        }
        // A duplicate is neither played nor registered, but the clip is still returned, so
        // CreateSoundEffect keeps the silent object.
        if (!dumplicated)
        {
            soundSource.Play();
            GetSoundMgr().AddSoundToMgrList(soundobj);
        }

        return clip;
    }

    //创建宝箱对话音效，朝着人物发声
    public static void SayDrama(string ResName, GameObject obj, int ID, bool repeatPlay = true)
    {
        // A missing speaker falls back to the sound listener object before the name is checked.
        if (obj == null)
        {  //如果宝箱对话没有相应的name，则取玩家对象
            obj = LWeather.GetSoundListener();
        }
        if (string.IsNullOrEmpty(ResName))
            return;

        // Plot dialogue is loaded from the plot folder. Under the English voice settings,
        // GetAudioClip redirects it to the English tree.
        GameObject gameObject = CreateSoundEffect(ResName, repeatPlay, "SoundClips/PlotSoundClips/");

        if (gameObject != null)
        {
            // Existing "SayDramaSound" children are removed so the previous line stops. The new
            // object is still named "SoundEffObj" and not yet parented at this point, so it cannot
            // be removed itself.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform tmpObj = obj.transform.GetChild(i);
                if (tmpObj.name == "SayDramaSound")
                    GameObject.Destroy(tmpObj.gameObject);
            }

            // The talker comes from the drama entry whose NextID equals ID. Its pending line is
            // cut as well, unless it has the same name as obj, which was already cleared.
            EDrama dramaByID = LBase.ListAllObject<EDrama>().FirstOrDefault(drama => drama.NextID == ID);
            if (dramaByID != null)
            {
                GameObject Talker = GameObject.Find(dramaByID.TalkName);
                if (Talker != null && Talker.name != obj.name)
                {
                    for (int i = 0; i < Talker.transform.childCount; i++)
                    {
                        Transform tmpObj = Talker.transform.GetChild(i);
                        if (tmpObj.name == "SayDramaSound")
                            GameObject.Destroy(tmpObj.gameObject);
                    }
                }
            }

            // This fixed name lets the next SayDrama call find and remove this line.
            gameObject.name = "SayDramaSound";
            gameObject.transform.parent = obj.transform;
            if (obj.GetComponent<CharCtr>() != null)
            {
                // Characters get the voice 1.5 units above their origin; other objects use their
                // origin.
                gameObject.transform.localPosition = new Vector3(0, 1.5f, 0);
            }
            else
            {
                gameObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    public static void SayTips(string ResName)
    {
        // Tips are always attached to the sound listener, so they move with it, and repeat play is
        // allowed.
        GameObject player = LWeather.GetSoundListener();
        if (string.IsNullOrEmpty(ResName))
            return;

        GameObject gameObject = CreateSoundEffect(ResName, true, "SoundClips/PlotSoundClips/");

        if (gameObject != null)
        {
            gameObject.transform.parent = player.transform;
            if (player.GetComponent<CharCtr>() != null)
            {
                gameObject.transform.localPosition = new Vector3(0, 1.5f, 0);
            }
            else
            {
                gameObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    public static void SayStory(string ResName, string sayObjName)
    {
        // The speaker is found by object name in the scene, with the listener used when no object
        // has that name.
        GameObject Tar = GameObject.Find(sayObjName);
        if (Tar == null)
            Tar = LWeather.GetSoundListener();
        if (string.IsNullOrEmpty(ResName))
            return;

        GameObject gameObject = CreateSoundEffect(ResName, true, "SoundClips/Story/");

        if (gameObject != null)
        {
            gameObject.transform.parent = Tar.transform;
            if (Tar.GetComponent<CharCtr>() != null)
            {
                gameObject.transform.localPosition = new Vector3(0, 1.5f, 0);
            }
            else
            {
                gameObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    //专门用于控制台对话的接口
    public static void SayTelnet(string resName)
    {
        // Console dialogue sits at the listener's origin with no height offset.
        GameObject player = LWeather.GetSoundListener();

        if (string.IsNullOrEmpty(resName))
            return;

        GameObject gameObject = CreateSoundEffect(resName, true, "SoundClips/TelnetDialog/");

        if (gameObject != null)
        {
            gameObject.transform.parent = player.transform;
            gameObject.transform.localPosition = Vector3.zero;
        }
    }

    public static void SayGreet(string resName, GameObject obj)
    {
        if (string.IsNullOrEmpty(resName))
            return;

        // Greetings use fast fading, so they are silent beyond 5 units. The fixed name lets
        // CloseSayGreet find them.
        GameObject gameObject = CreateSoundEffect(resName, true, "SoundClips/Greeting/", 1f, true);

        if (gameObject != null)
        {
            gameObject.name = "GreetingSound";
            gameObject.transform.parent = obj.transform;
            if (obj.GetComponent<CharCtr>() != null)
            {
                gameObject.transform.localPosition = new Vector3(0, 1.5f, 0);
            }
            else
            {
                gameObject.transform.localPosition = Vector3.zero;
            }
        }
    }
    public static void CloseSayGreet(GameObject obj)
    {
        // Unity's bool conversion also treats destroyed objects as null, so a dead speaker is
        // ignored.
        if (!obj)
            return;

        // Only a direct child named "GreetingSound" is found, and only the first match is removed
        // per call.
        Transform sound = obj.transform.FindChild("GreetingSound");
        if (sound != null)
            GameObject.Destroy(sound.gameObject);
    }

    public static void NpcSay(string resName, GameObject obj)
    {
        if (string.IsNullOrEmpty(resName))
            return;

        // Unlike SayGreet, a null parent is logged and rejected before any object is created.
        if (obj == null)
        {
            Debug.Log("播放NpcSay:" + resName + "未找到父对象！");
            return;
        }

        // Uses the same fast-fading setup as greetings, under the name "NpcSaySound".
        GameObject gameObject = CreateSoundEffect(resName, true, "SoundClips/NpcSay/", 1f, true);

        if (gameObject != null)
        {
            gameObject.name = "NpcSaySound";
            gameObject.transform.parent = obj.transform;
            if (obj.GetComponent<CharCtr>() != null)
            {
                gameObject.transform.localPosition = new Vector3(0, 1.5f, 0);
            }
            else
            {
                gameObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Returns true only when a new track was started and recorded. Every early exit returns false,
    /// including when the requested track is already current.
    /// </summary>
    public static bool PlayBackGroundMusic(string resName, float excessiveTime, bool saveStatus = true)
    {
        // Music clips come from the current gate controller, so nothing plays without one.
        if (LMapStatus.GetCurrentGateController() == null)
        {
            return false;
        }

        if (string.IsNullOrEmpty(resName))
            return false;

        GlobalSoundSettings soundMgr = GetSoundMgr();
        if (soundMgr == null)
        {
            Debug.Log("Find global sound settings failed!");
            return false;
        }

        // Comparing clip names prevents restarting the track that is already current.
        if (soundMgr.CurrentBackGroundMusicClip != null && soundMgr.CurrentBackGroundMusicClip.name == resName)
        {
            return false;
        }

        AudioClip clip = LMapStatus.GetCurrentGateController().GetBGMusic(resName);
        if (clip == null)
        {
            Debug.Log("Load BackGroundMusic Sound Clip:" + resName + " failed!");
            return false;
        }

        // Music plays on the listener object's own AudioSource rather than on a separate sound
        // object.
        GameObject soundObject = LWeather.GetSoundListener();

        AudioSource soundSource = soundObject.GetComponent<AudioSource>();
        // The first call creates and configures that source and starts the clip directly. Later
        // calls hand the clip and excessiveTime to GlobalSoundSettings.PlayBackGroundMusic
        // instead.
        if (soundSource == null)
        {
            soundSource = soundObject.AddComponent<AudioSource>();

            // Music volume is main times music volume, with no per-call ratio.
            soundSource.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.MusicVolume;
            soundSource.panStereo = soundMgr.StereoPan;
            soundSource.pitch = soundMgr.Pitch;
            soundSource.loop = true;
            soundSource.dopplerLevel = 0;
            soundSource.spatialBlend = 1f;
            soundSource.rolloffMode = AudioRolloffMode.Linear;
            soundSource.spread = 0;
            soundSource.playOnAwake = false;
            soundSource.clip = clip;

            soundSource.Play();
        }
        else
        {
            soundMgr.PlayBackGroundMusic(excessiveTime, clip);
        }

        // At zero music volume, the source is stopped and false is returned before
        // CurrentBackGroundMusicClip is updated. A later call with the same name is therefore not
        // treated as already playing.
        if (GameSettingManager.Instance.GameSetting.MusicVolume == 0d)
        {
            soundSource.Stop();
            return false;
        }

        soundMgr.CurrentBackGroundMusicClip = clip;

        // With saveStatus false, the music plays without changing the track name stored in
        // GStatus.
        if (saveStatus)
        {
            //保存背景音乐 到gstatus中
            StatusManager.Instance.GStatus.BackGroundMusic = resName;
        }
        return true;
    }

    public static AudioClip GetAudioClip(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        AudioClip clip;
        // folderName is the last directory of the path, e.g. "SoundClips/Story/Intro" gives
        // "Story".
        string folderName = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(path));


        // Under the two English-voice settings, voiced folders are redirected. Substring(10) drops
        // the leading "SoundClips", so "SoundClips/Story/Intro" becomes
        // "SoundClips_EN/Story/Intro". Other folders keep their paths.
        if (LGame.CurrentRealLanguage == "EN" || LGame.CurrentRealLanguage == "CH_ENSound")
        {
            if (folderName == "Greeting" || folderName == "PlotSoundClips" || folderName == "Story" || folderName == "TelnetDialog")
            {
                path = "SoundClips_EN" + path.Substring(10);
            }
        }

        // LConfig.SoundSource chooses between packaged resources and loose files under
        // StreamingAssets.
        if (LConfig.SoundSource == "InPackage")
        {
            clip = RENNETIXResource.Load(path) as AudioClip;
            if (clip == null)
                return null;
        }
        else
        {
            string filepath = Utility.GetStramingAssetsPath() + path;
            string dirpath = Path.GetDirectoryName(filepath);
            // The directory is created if missing before the file is probed.
            if (!Directory.Exists(dirpath))
                Directory.CreateDirectory(dirpath);

            // A .wav file takes priority. Otherwise the .mp3 extension is used without checking
            // that the file exists.
            if (File.Exists(filepath + ".wav"))
                filepath += ".wav";
            else
            {
                filepath += ".mp3";
            }

            WWW www = new WWW("file:///" + filepath);
            // The load is awaited synchronously by polling every 10 ms, so this call blocks until
            // the request finishes.
            while (!www.isDone) { System.Threading.Thread.Sleep(10); }
            clip = www.audioClip;
        }

        return clip;
    }

    public static GlobalSoundSettings GetSoundMgr()
    {
        // The manager is looked up by object name on every call, and null is returned when no
        // "SoundCtr" object exists.
        GameObject obj = GameObject.Find("SoundCtr");
        if (obj == null)
            return null;

        return obj.GetComponent<GlobalSoundSettings>();
    }

    //播放攻击类音效资源，规则为：攻击方材料_HitTo_受击方材料_数值区间
    //实例：Armor_HitTo_Flesh_1-4
    //如果数据表中填写None代表不播放音效，Default代表播放playRole文件夹下默认音效
    public static void PlaySoundByTag(string tag, string attMaterial, string beHitMaterial, GameObject obj, float volumeRatio, string soundDir = "SoundClips/HitSound/")
    {
        // "None" plays nothing.
        if (tag == "None")
        { }
        else if (tag == "Default")
        {
            // "Default" expands to the range 1-3, e.g. attacker Armor and target Flesh give
            // "@HitArmorToFlesh_1-3". PlaySoundEffect resolves this to one of HitArmorToFlesh1 to
            // HitArmorToFlesh3 in soundDir, with needCharName false so no role name is added.
            string tagReplace = "Default_1-3".Replace("Default", "Hit" + attMaterial + "To" + beHitMaterial);
            Sound.PlaySoundEffect("@" + tagReplace, obj, true, soundDir, 0f, 0f, 0f, volumeRatio, false);
        }
        else if (tag.StartsWith("Default"))
        {
            // A tag starting with "Default" keeps its own range, e.g. "Default_2-5" becomes
            // "@HitArmorToFlesh_2-5".
            string tagReplace = tag.Replace("Default", "Hit" + attMaterial + "To" + beHitMaterial);
            Sound.PlaySoundEffect("@" + tagReplace, obj, true, soundDir, 0f, 0f, 0f, volumeRatio, false);
        }
        else
        {
            // Any other tag is passed without "@", so it is loaded as a literal clip name with no
            // random variant.
            Sound.PlaySoundEffect(tag, obj, true, soundDir, 0f, 0f, 0f, volumeRatio, false);
        }
    }

    //播放UI音效，用于播放其它类音效
    public static GameObject PlayUISoundClip(string soundName, float soundTime = 0f, string address = "SoundClips/UISoundClips/", bool isLoop = false)
    {
        GameObject obj = new GameObject();
        // With repeatPlay false, a UI sound whose clip name is already registered is not started
        // again.
        AudioClip clip = AddAudioSource(obj, soundName, address, false, false, isLoop); //音效结束由音效对象控制，不开启SoundCtr组件

        if (clip == null)
        {
            Debug.Log("Load Sound Clip:" + soundName + " failed!");
            return null;
        }
        // The object is parented to the listener and switched to 2D below, so its position does
        // not affect loudness.
        obj.transform.parent = LWeather.GetSoundListener().transform;
        obj.AddComponent<SoundCtr>();
        obj.name = "SoundEffObj";
        AudioSource source = obj.GetComponent<AudioSource>();
        // spatialBlend 0 overrides the 3D setup, and the volume is recomputed without any ratio.
        source.spatialBlend = 0f;
        source.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.EffetVolume;
        source.clip = clip;
        source.loop = isLoop;
        // AddAudioSource already started the clip, so a playing clip is restarted after soundTime
        // seconds. A clip skipped as a duplicate is not playing and stays silent.
        if (source.isPlaying)
        {
            source.Stop();
            source.PlayDelayed(soundTime);
        }

        return obj;
    }
}
