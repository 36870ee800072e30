// Stand-ins for outside plug-ins the scripts use:
// - SFB.StandaloneFileBrowser: small working replacement showing System.Windows.Forms open and save dialogs.
// - NativeShare: plain stand-in of a phone's share sheet that keeps what was shared.
// - SubtitltesTool.SRTSubtitlePlayer: small working replacement that shows .srt captions for the current time.
// - FTRuntime.SwfClipController and FTRuntime.Internal: plain stand-in of the SWF clip player (a clip plays
//   for its length) and the settings types SwfAsset uses.
// Written from the scripts' calls; none of the plug-ins' own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TMPro;
using UnityEngine;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>The filter text for an extension ("png" or ".png"); an empty one allows any file.</summary>
        static string Filter(string extension)
        {
            string ext = (extension ?? "").TrimStart('.');
            return ext == "" ? "All files (*.*)|*.*" : ext.ToUpperInvariant() + " files (*." + ext + ")|*." + ext;
        }

        /// <summary>Shows a dialog on its own thread, which handles the closed window's messages before it ends.</summary>
        static T OnDialogThread<T>(Func<T> show)
        {
            T result = default(T);
            var thread = new System.Threading.Thread(() => { result = show(); System.Windows.Forms.Application.DoEvents(); });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            return result;
        }

        /// <summary>An open dialog; the chosen paths, or an empty array on cancel.</summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            return OnDialogThread(() =>
            {
                using (var dialog = new OpenFileDialog { Title = title, Filter = Filter(extension), Multiselect = multiselect })
                {
                    if (!string.IsNullOrEmpty(directory)) dialog.InitialDirectory = directory;
                    return dialog.ShowDialog(new WindowWrapper(IntPtr.Zero)) == DialogResult.OK ? dialog.FileNames : new string[0];
                }
            });
        }

        /// <summary>A save dialog; the chosen path, or an empty string on cancel.</summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            return OnDialogThread(() =>
            {
                using (var dialog = new SaveFileDialog { Title = title, Filter = Filter(extension), FileName = defaultName })
                {
                    if (!string.IsNullOrEmpty(directory)) dialog.InitialDirectory = directory;
                    string ext = (extension ?? "").TrimStart('.');
                    if (ext != "") { dialog.DefaultExt = ext; dialog.AddExtension = true; }
                    return dialog.ShowDialog(new WindowWrapper(IntPtr.Zero)) == DialogResult.OK ? dialog.FileName : "";
                }
            });
        }
    }
}

/// <summary>The phone's share sheet: keeps what was shared, for the host to read.</summary>
public class NativeShare
{
    public static readonly List<NativeShare> shared = new List<NativeShare>();
    public readonly List<string> files = new List<string>();
    public string subject = "", text = "";
    public NativeShare AddFile(string filePath, string mime = null) { files.Add(filePath); return this; }
    public NativeShare SetSubject(string value) { subject = value; return this; }
    public NativeShare SetText(string value) { text = value; return this; }
    public void Share() { shared.Add(this); }
}

namespace SubtitltesTool
{
    /// <summary>Shows the caption of an .srt text for the current time in its text component; the time runs with the frame loop while playing.</summary>
    public class SRTSubtitlePlayer : MonoBehaviour
    {
        public TextAsset subtitleFile;
        public TMP_Text text;
        struct Caption { public float start, end; public string text; }
        List<Caption> captions;
        float time;
        bool playing;

        public float CurrentTime { get { return time; } set { time = value; Show(); } }

        public void Play(float from) { time = from; playing = true; Show(); }
        public void Pause() { playing = false; }
        public void Continue() { playing = true; }

        void Update()
        {
            if (!playing) return;
            time += Time.deltaTime;
            Show();
        }

        void Show()
        {
            if (captions == null) captions = Parse(subtitleFile != null ? subtitleFile.text : "");
            string shown = captions.Where(c => time >= c.start && time < c.end).Select(c => c.text).FirstOrDefault() ?? "";
            if (text != null) text.text = shown;
        }

        static List<Caption> Parse(string srt)
        {
            var list = new List<Caption>();
            var time = new Regex(@"(\d+):(\d+):(\d+)[,.](\d+)\s*-->\s*(\d+):(\d+):(\d+)[,.](\d+)");
            foreach (string block in Regex.Split(srt.Replace("\r", "").Trim(), @"\n\s*\n"))
            {
                string[] lines = block.Split('\n');
                int at = Array.FindIndex(lines, l => time.IsMatch(l));
                if (at < 0) continue;
                Match m = time.Match(lines[at]);
                Func<int, float> seconds = i => int.Parse(m.Groups[i].Value) * 3600f + int.Parse(m.Groups[i + 1].Value) * 60f + int.Parse(m.Groups[i + 2].Value) + int.Parse(m.Groups[i + 3].Value) / 1000f;
                list.Add(new Caption { start = seconds(1), end = seconds(5), text = string.Join("\n", lines.Skip(at + 1)).Trim() });
            }
            return list;
        }
    }
}

namespace FTRuntime
{
    /// <summary>The SWF clip player: a clip plays for its length (clipLength seconds, which the scene sets), then stops.</summary>
    public class SwfClipController : MonoBehaviour
    {
        public float clipLength = 1f;
        public string currentSequence = "";
        public bool loop;
        float left;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play(bool rewind) { playing = true; if (rewind || left <= 0f) left = clipLength; }
        public void Play(string sequence) { currentSequence = sequence; Play(true); }
        public void Stop(bool rewind) { playing = false; if (rewind) left = 0f; }
        public void Pause() { playing = false; }
        void Update()
        {
            if (!playing) return;
            left -= Time.deltaTime;
            if (left > 0f) return;
            if (loop) left += clipLength; else playing = false;
        }
    }
}

namespace FTRuntime.Internal
{
    [Serializable]
    public struct SwfSettingsData
    {
        public float Scale;
        /// <summary>The settings that change nothing: full scale.</summary>
        public static SwfSettingsData identity { get { return new SwfSettingsData { Scale = 1f }; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SwfReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SwfDisplayNameAttribute : Attribute
    {
        public readonly string DisplayName;
        public SwfDisplayNameAttribute(string displayName) { DisplayName = displayName; }
    }
}
