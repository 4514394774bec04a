/*
 * Plays background music and one effect channel through a static instance. Each Awake overwrites
 * that instance, so GetInstance returns the last object to wake and null before any has. Both
 * kinds of playback depend on the same BgMusic preference.
 */
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 2.0协议 声音管理类
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public AudioSource AudioSrc_Bgm;        //背景音乐
        public AudioSource AudioSrc_Other;      //游戏中的音乐
        private static SoundManager _instance = null;

        public AudioClip passSound;          //通过声音
        public AudioClip lassSound;          //撞车声音
        public AudioClip carShakeSound;      //汽车刹车声音
        public AudioClip winSound;           //游戏胜利声音

        public static SoundManager GetInstance()
        {
            return _instance;
        }
        void Awake()
        {
            _instance = this;
        }
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayBgm(float volume = 0.5f)
        {
            if (PrefsData.BgMusic)
            {
                if (AudioSrc_Bgm != null)
                {
                    // Stopping first makes the track restart from the beginning, and loop and
                    // volume are set again on each call.
                    AudioSrc_Bgm.Stop();
                    AudioSrc_Bgm.Play();
                    AudioSrc_Bgm.volume = volume;
                    AudioSrc_Bgm.loop = true;
                }
            }
          }
        /// <summary>
        /// 停止背景音乐
        /// </summary>
        public void StopBgm()
        {
            if (AudioSrc_Bgm != null&&AudioSrc_Bgm.isPlaying)
            {
                AudioSrc_Bgm.Stop();
            }
        }
        /// <summary>
        /// 游戏中的音乐
        /// </summary>
        /// <param name="aClip"></param>
        /// <param name="isLoop"></param>
        public void PlayerOnShot(AudioClip aClip,bool isLoop)
        {
            // The effect source plays one clip at a time: a new call stops the current clip and
            // swaps in the new one, so a crash sound cuts off a pass sound.
            if (AudioSrc_Other != null && PrefsData.BgMusic)
            {
                AudioSrc_Other.Stop();
                AudioSrc_Other.clip = aClip;
                AudioSrc_Other.Play();
                AudioSrc_Other.loop = isLoop;
            }
            else
            {
                AudioSrc_Other.Stop();
            }
        }
        /// <summary>
        /// 关闭游乐中的音乐
        /// </summary>
        public void StopOtherAudio()
        {
            if (AudioSrc_Other != null)
            {
                AudioSrc_Other.Stop();
            }
        }
    }
}
