// Stand-in for RenderHeads' AVProVideo MediaPlayer (a video player): a file that is not there fails to open; nothing is decoded or shown.
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaControl
    {
        bool IsFinished();
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            RelativeToStreamingAssetsFolder
        }

        readonly PlaybackControl control = new PlaybackControl();

        public IMediaControl Control
        {
            get { return control; }
        }

        /// <summary>False when the file is not there. A file that is there can't be decoded here, so its playback
        /// counts as run to its end at once.</summary>
        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            string fullPath = Path.Combine(Application.streamingAssetsPath, path);
            control.finished = File.Exists(fullPath);
            if (!control.finished)
            {
                Debug.LogError("[AVProVideo] Error: File not found " + fullPath);
            }
            return control.finished;
        }

        public void Stop()
        {
        }

        class PlaybackControl : IMediaControl
        {
            internal bool finished;

            public bool IsFinished()
            {
                return finished;
            }
        }
    }
}
