/*
 * Keeps one media player for each sound id in LipsData.SfxAssets, adds each to a hidden canvas and
 * starts its download. The static PlaySfx call goes through the most recently constructed
 * instance, so Init must have run before any sound is played.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lips {
    public partial class SfxManager : UserControl {
        /// <summary>
        /// Filled by Init and keyed by sound id; localPlaySfx looks up ids here.
        /// </summary>
        private Dictionary<LipsData.SfxId, LipsMediaPlayer> mSfxMap;
        /// <summary>
        /// Assigned in the constructor, so the last instance created receives all PlaySfx calls.
        /// </summary>
        private static SfxManager mSingleton;
        
        public SfxManager() {
            mSingleton = this;
            InitializeComponent();
        }

        public void Init() {
            Visibility = Visibility.Collapsed;
            mSfxMap = new Dictionary<LipsData.SfxId, LipsMediaPlayer>();

            foreach (var keyVal in LipsData.SfxAssets) {
                InitSfx(keyVal.Key, keyVal.Value);
            }
        }

        private void InitSfx(LipsData.SfxId sfxId, string url) {
            LipsMediaPlayer mediaPlayer = new LipsMediaPlayer();
            sfx_canvas.Children.Add(mediaPlayer);

            // A null url still gets a map entry, so lookups by id succeed; localPlaySfx plays only
            // when Source is non-null.
            if (url != null) {
                mediaPlayer.Source = url;
                mediaPlayer.StartDownloading();
            }
            
            mSfxMap.Add(sfxId, mediaPlayer);
        }
        private void localPlaySfx(LipsData.SfxId sfxId) {
            if (mSfxMap[sfxId].Source != null) {
                // Seeking to zero first makes a repeated call restart the sound from the
                // beginning.
                mSfxMap[sfxId].Seek(TimeSpan.FromSeconds(0));
                mSfxMap[sfxId].Play();
            }
        }

        public static void PlaySfx(LipsData.SfxId sfxId) {
            mSingleton.localPlaySfx(sfxId);
        }
    }
}
