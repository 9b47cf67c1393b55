// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Media, see README.md. No sound is made: the
// player only keeps its volume, its song and whether it plays.
namespace Microsoft.Xna.Framework.Media
{
    public class Song
    {
        internal Song() { }
    }

    public static class MediaPlayer
    {
        static float volume = 1;

        public static float Volume
        {
            get { return volume; }
            set { volume = MathHelper.Clamp(value, 0, 1); }
        }

        internal static Song Song { get; private set; }

        internal static bool Playing { get; private set; }

        public static void Play(Song song)
        {
            Song = song;
            Playing = true;
        }

        public static void Stop() { Playing = false; }

        public static void Pause() { Playing = false; }

        public static void Resume() { Playing = Song != null; }
    }
}
