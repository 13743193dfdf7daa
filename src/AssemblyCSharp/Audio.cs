/*
 * Loads sound-effect clips, each with its own AudioSource, and drives one looping background-music
 * source, adding custom loop points for listed tracks. The constructor runs InitAudio, which gets
 * the effect names either by scanning the se folder in debug builds (and writing them to
 * data_others/se.txt) or by reading that text asset otherwise. Each name goes through
 * AddKoukaResource, which fills m_vtKouka and m_vtKoukaObject together. CreateObject has to run
 * first so that PlayAsBGM, StopBGM and SetBGMVolumn have a source in audioPlaying. PlayAsBGM
 * caches clips in m_vtAllAudioSource and sets the loop points that UpdateLoopCheck applies each
 * time it is polled.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace AssemblyCSharp {
    public class Audio
    {
        /// <summary>
        /// Background-music clips keyed by resource name, filled as PlayAsBGM first loads each
        /// track, or through AddAudioResource.
        /// </summary>
        Dictionary<string, AudioClip> m_vtAllAudioSource;
        
        /// <summary>
        /// Name last passed to PlayAsBGM while a source existed; PlayAsBGM compares against it so
        /// the same track is not reloaded.
        /// </summary>
        string m_currentResouceName;
        /// <summary>
        /// The single music source, set by CreateObject; it is null until then, and the music
        /// methods check for that.
        /// </summary>
        AudioSource audioPlaying;

        GameObject audioObject;

        /// <summary>
        /// Effect clips keyed by the last path segment; a key can hold null when the clip failed to
        /// load.
        /// </summary>
        Dictionary<string, AudioClip> m_vtKouka;
        /// <summary>
        /// One AudioSource per effect, under the same keys as m_vtKouka but only for clips that
        /// actually loaded.
        /// </summary>
        Dictionary<string, AudioSource> m_vtKoukaObject;

        /// <summary>
        /// Parent for newly built effect objects, looked up by name on first use and then kept.
        /// </summary>
        GameObject m_parent;

        /// <summary>
        /// Loop end in seconds for the current track; -1 means no custom loop, so UpdateLoopCheck
        /// does nothing.
        /// </summary>
        float m_dwLoopEndPoint = -1;
        float m_dwLoopStartPoint = -1;

        public Audio() {
            InitAudio();
        }

        /// <summary>
        /// Effect volume as a fraction of 100: a KOUKAON setting of 80 gives 0.8.
        /// </summary>
        static float m_seVolumn {
            get {
                return Global.setting3.KOUKAON / 100.0f;
            }
        }

        public void InitAudio() {

            m_vtAllAudioSource = new Dictionary<string, AudioClip>();

            m_vtKouka = new Dictionary<string, AudioClip>();
            m_vtKoukaObject = new Dictionary<string, AudioSource>();

            // Debug builds rebuild the effect list from the folder on disk and save it, so that
            // the other branch can later read the same names from the data_others/se text asset.
            if (Global.G_dwDebug > 0) {
                string path = "Assets/Resources/se";
                if (Directory.Exists(path)) {
                    var allfile = Directory.GetFiles(path).ToList();
                    var sContent = new StringBuilder();
                    allfile.ForEach((file) => {
                        var index = file.LastIndexOf(Path.DirectorySeparatorChar);
                        // Cuts off the directory and extension: for .../se/hit.wav the substring
                        // runs from after the last separator to just before the last dot, giving
                        // hit.
                        string newFile = file.Substring(index + 1, file.LastIndexOf(".") - index - 1);
                        AddKoukaResource("SE/" + newFile);
                        sContent.AppendLine(newFile);
                    });
                    // FileMode.Create overwrites any earlier list.
                    using (var fs = File.Open("Assets/Resources/data_others/se.txt", FileMode.Create, FileAccess.Write))
                    using (var writer = new StreamWriter(fs)) {
                        writer.Write(sContent.ToString());
                    }
                }
            }
            else {
                //sound
                //SE
                var textSE = ((TextAsset)Resources.Load("data_others/se")).ToString();
                // Entries are separated by CRLF or LF line endings.
                List<string> seFile = textSE.Split(new List<string> { "\r\n", "\n" }.ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (var file in seFile) {
                    // Lines holding only whitespace survive RemoveEmptyEntries, so they are
                    // skipped here.
                    if (!string.IsNullOrEmpty(file.Trim())) {
                        AddKoukaResource("SE/" + file);
                    }
                }

            }



            return;
        }

        public void CreateObject() {

            // Reusing an existing BGM object keeps a single shared music source when CreateObject
            // runs again.
            GameObject BGM = GameObject.Find("BGM");
            
            if (BGM == null) {
                audioObject = new GameObject("BGM");
                audioPlaying = audioObject.AddComponent<AudioSource>();
                audioPlaying.loop = true;

                GameStartScript.SetDontDestory(audioObject);
                
            }
            else {
                audioObject = BGM;
                audioPlaying = audioObject.GetComponent<AudioSource>();
            }
        }

        protected void AddAudioResource(string sPath) {
            // The key is the text after the last slash, so BGM/x is stored as x; Dictionary.Add
            // throws if that key is already present.
            string sResourceName = sPath.Split('/').Last();

            m_vtAllAudioSource.Add(sResourceName, (AudioClip)Resources.Load(sPath));

            if (m_vtAllAudioSource[sResourceName] == null) {
                Debug.Log(" no resource found:" + sPath + ". key is " + sResourceName);
            }
        }

        protected void AddKoukaResource(string sPath) {
            string sResourceName = sPath.Split('/').Last();

            // The clip is stored even when Resources.Load returns null, so PlayAsSE later finds
            // the key but no source and logs it; a repeated name throws here.
            m_vtKouka.Add(sResourceName, (AudioClip)Resources.Load(sPath));

            if (m_vtKouka[sResourceName] == null) {
                Debug.Log(" no resource found:" + sPath + ". key is " + sResourceName);
            } else {
                GameStartScript.SetDontDestory(m_vtKouka[sResourceName]);

                // When a dummyKouka template exists in the scene, each effect gets a clone of it;
                // otherwise a bare GameObject with a new AudioSource is built.
                GameObject go = GameObject.Find("dummyKouka");
                if (go == null) {
                    GameObject gotarget = new GameObject("kouka_" + sResourceName);
                    AudioSource audioObjectKouka = gotarget.AddComponent<AudioSource>();
                    audioObjectKouka.clip = m_vtKouka[sResourceName];
                    audioObjectKouka.playOnAwake = false;
                    m_vtKoukaObject.Add(sResourceName, audioObjectKouka);

                    GameStartScript.SetDontDestory(audioObjectKouka);

                    if (m_parent == null)
                    {

                        m_parent = GameObject.Find("koukaObjects");
                    }

                    // New effect objects are grouped under the koukaObjects object found on first
                    // use.
                    gotarget.transform.parent = m_parent.transform;
                } else {
                    //dummy
                    GameObject go2 = GameStartScript.Instantiate2(go, new Vector3(-500,-500,-500), Quaternion.identity);

                    AudioSource audioObjectKouka = go2.GetComponent<AudioSource>();
                    audioObjectKouka.clip = m_vtKouka[sResourceName];
                    m_vtKoukaObject.Add(sResourceName, audioObjectKouka);

                    GameStartScript.SetDontDestory(audioObjectKouka);
                }

            }


        }

        /// <summary>
        /// Main camera position, or, when there is no main camera, a point built from half the
        /// screen width and height at a height of 100.
        /// </summary>
        public static Vector3 CurrentCamera {
            get {
                if (Camera.mainCamera != null) {
                    return Camera.mainCamera.transform.position;
                } else {
                    return new Vector3(Screen.width / 2, 100, Screen.height / 2);
                }
            }
        }

        /// <summary>
        /// Strips any path so that SE/x and x address the same effect. Only the is2D branch plays
        /// anything; a source that is already playing is left alone unless canRensha is true, in
        /// which case it is stopped and restarted.
        /// </summary>
        public void PlayAsSE(string resourceName, bool canRensha, bool is2D, Vector3 pos, float chien) {
            resourceName = resourceName.Split('/').Last();
            if (m_vtKouka.ContainsKey(resourceName)) {
                AudioClip ac = m_vtKouka[resourceName];
                if (m_vtKoukaObject.ContainsKey(resourceName)) {

                    AudioSource source = m_vtKoukaObject[resourceName];
                    if (is2D) {
                        if (!source.isPlaying) {
                            source.volume = m_seVolumn;
                            source.loop = false;
                            
                            // The delay chien is in seconds and Play takes it in samples at 44100
                            // per second: chien 0.5 gives a delay of 22050.
                            source.Play((ulong)Math.Round((chien) * 44100f));
                        }
                        else if (canRensha){
                            //連射できるとき,２Ｄで鳴らせるとき
                            source.volume = m_seVolumn;
                            source.Stop();
                            source.Play((ulong)Math.Round((chien) * 44100f));
                        }
                    }


                }
                else {
                    Debug.Log("no key:" + resourceName);
                }

            }
        }

        /// <summary>
        /// Plays the effect in 2D right away, with no delay.
        /// </summary>
        public void PlayAsSE(string resourceName, bool canRensha = false) {
            PlayAsSE(resourceName, canRensha, true, Vector3.zero, 0f);
        }


        /// <summary>
        /// Static entry point that forwards the value to SetBGMVolumn on
        /// GameStartScript.GD.AudioSound.
        /// </summary>
        public static void SetVolumnBGM(float value) {
            GameStartScript.GD.AudioSound.SetBGMVolumn(value);
        }

            
        public void StopBGM() {
            if (audioPlaying != null) {
                audioPlaying.Stop();
            }
        }

        public AudioSource CurrentAudioSource {
            get {
                return audioPlaying;
            }
        }

        public string CurrentResourceName {
            get {
                return m_currentResouceName;
            }
        }

        public bool IsPlaying {
            get {
                if (audioPlaying != null) {
                    return audioPlaying.isPlaying;
                }
                return false;
            }
        }


        /// <summary>
        /// Seconds at which a listed track jumps back. It pairs with GetLoopStartPointTime, which
        /// lists the same names: for the first entry, playback runs to 130.774 and returns to
        /// 10.774, so the opening is skipped on each repeat.
        /// </summary>
        float GetLoopEndPointTime(string resourceName) {

            switch (resourceName) {
                case ("リフレーン"):
                    return (130.774f);
                case ("妖怪の山2"):
                    return (132.003f);
                case ("ゴーストリード"):
                    return (132.911f);
                case ("キャプテンムラサ"):
                    return (148.793f);
                case ("夜が降りてくる"):
                    return (172.943f);
                case ("少女綺想曲"):
                    return (163.746f);
                case ("クリスタライズシルバー"):
                    return (130.633f);
                case ("平成のエイリアン"):
                    return (168.117f);
                case ("妖怪宇宙旅行"):
                    return (123.809f);
                case ("綿月のスペルカード"):
                    return (146.378f);
                case ("風穴"):
                    return (125.852f);
                case ("ハルトマン"):
                    return (133.095f);
                case ("感情の摩天楼"):
                    return (191.127f);
                case ("幽霊楽団"):
                    return (149.226f);
                case ("砕月"):
                    return (119.572f);
                case ("華のさかづき大江山"):
                    return (142.791f);
                case ("月時計ルナ"):
                    return (147.101f);
                case ("グリモワールオブアリス"):
                    return (132.92f);
                case ("幽夢"):
                    return (130.162f);
                case ("Opening_Theme"):
                    return (115.98f);
                case ("ほおずきみたいに紅い魂"):
                    return (140.881f);
                case ("ラストリモート"):
                    return (165.894f);
                case ("東方妖々夢"):
                    return (95.64f);
                case ("幽霊客船の時空を越えた旅"):
                    return (89.468f);
                case ("少女さとり"):
                    return (119.717f);
                case ("幽雅に咲かせ"):
                    return (174.445f);
                case ("ネクロファンタジア"):
                    return (146.041f);
            }
            // With -1 as end point, UpdateLoopCheck leaves playback alone and the clip's own
            // loop is used.
            return -1;
        }

        /// <summary>
        /// A start point alone has no effect, because UpdateLoopCheck tests only the end point.
        /// </summary>
        float GetLoopStartPointTime(string resourceName) {
            switch (resourceName) {
                case ("リフレーン"):
                    return (10.774f);
                case ("妖怪の山2"):
                    return (9.67f);
                case ("ゴーストリード"):
                    return (5.954f);
                case ("キャプテンムラサ"):
                    return (6.64f);
                case ("夜が降りてくる"):
                    return (43.443f);
                case ("少女綺想曲"):
                    return (11.871f);
                case ("クリスタライズシルバー"):
                    return (8.633f);
                case ("平成のエイリアン"):
                    return (7.176f);
                case ("妖怪宇宙旅行"):
                    return (12.809f);
                case ("綿月のスペルカード"):
                    return (12.465f);
                case ("感情の摩天楼"):
                    return (74.556f);
                case ("風穴"):
                    return (39.521f);
                case ("ハルトマン"):
                    return (8.595f);
                case ("幽霊楽団"):
                    return (12.483f);
                case ("砕月"):
                    return (0.398f);
                case ("華のさかづき大江山"):
                    return (0.552f);
                case ("月時計ルナ"):
                    return (1.554f);
                case ("グリモワールオブアリス"):
                    return (3.818f);
                case ("幽夢"):
                    return (12.483f);
                case ("Opening_Theme"):
                    return (3.476f);
                case ("ほおずきみたいに紅い魂"):
                    return (1.248f);
                case ("ラストリモート"):
                    return (1.797f);
                case ("東方妖々夢"):
                    return (2.308f);
                case ("幽霊客船の時空を越えた旅"):
                    return (2.2f);
                case ("少女さとり"):
                    return (1.458f);
                case ("幽雅に咲かせ"):
                    return (1.944f);
                case ("ネクロファンタジア"):
                    return (16.058f);
            }
            return -1;

        }

        /// <summary>
        /// Both points are replaced together so that a track change never keeps the previous
        /// track's loop.
        /// </summary>
        protected void SetLoopPoint(string resourceName) {
            m_dwLoopStartPoint = GetLoopStartPointTime(resourceName);
            m_dwLoopEndPoint = GetLoopEndPointTime(resourceName);
        }

        //BGMループ時のチラつきをなくす処理
        public void UpdateLoopCheck() {
            // Each call compares the playback time with the end point, so the jump lands only as
            // close to that point as the calls are frequent; the check runs only when a custom end
            // point is set.
            if (audioPlaying != null) {
                if (m_dwLoopEndPoint >= 0 && audioPlaying.time >= m_dwLoopEndPoint) {
                    audioPlaying.time = m_dwLoopStartPoint;
                }
            }
        }




        /// <summary>
        /// A new name records the track, takes the clip from the cache or loads it from BGM/ (and
        /// from the second folder when G_dwGameTitle is 1), caches it, sets the loop points and
        /// starts it after chien seconds. Calling again with the same name skips all of that and
        /// restarts only if playback has stopped, for example after StopBGM.
        /// </summary>
        public void PlayAsBGM(string resourceName, float chien) {
            if (m_currentResouceName != resourceName) {


                if (audioPlaying != null) {
                    // The name is recorded only when a source exists, so a call made before
                    // CreateObject does not block a later call with the same name.
                    m_currentResouceName = resourceName;

                    if (m_vtAllAudioSource.ContainsKey(resourceName)) {
                        audioPlaying.clip = m_vtAllAudioSource[resourceName];
                    }
                    else {
                        AudioClip bgm = (AudioClip)Resources.Load("BGM/" + resourceName);
                        if (bgm == null && Global.G_dwGameTitle == 1)
                        {
                            //チルノ
                            bgm = (AudioClip)Resources.Load("チルノBGM/" + resourceName);
                        }
                        if (bgm != null) {
                            m_vtAllAudioSource.Add(resourceName, bgm);

                            audioPlaying.clip = m_vtAllAudioSource[resourceName];
                        }
                        else {
                            //no Found,play nothign
                        }
                    }

                    SetLoopPoint(resourceName);
                    audioPlaying.Play((ulong)Math.Round((chien) * 44100f));
                }

            }


            if (!audioPlaying.isPlaying) {
                // Loop points are set again here because this restart can happen without the block
                // above having run.
                SetLoopPoint(resourceName);
                audioPlaying.Play((ulong)Math.Round((chien) * 44100f));
            }
        }

        public void SetBGMVolumn(float value) {
            if (audioPlaying != null) {
                audioPlaying.volume = value;
            }
        }
    }
}
