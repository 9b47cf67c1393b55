/*
 * Holds one high-score record and converts it to and from two forms with the same field order: a
 * semicolon-separated string through Encode and Decode, and a network packet through Write and
 * Read. Decode, Write and Read catch any exception, trace its message tagged with
 * HighscoreComponent.HostType and return false instead of throwing. CompareTo sorts records by
 * highest score first, then newest first, then by gamer name in reverse order. Ranking and IsLocal
 * are carried by neither form.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace BombsAway {
    public class Highscore : IComparable<Highscore> {
        public DateTime When;
        public string Gamer;
        public long Score;
        public int Ranking;
        public string Difficulty;
        public int PowerUpsCollected;
        public int MagicDetonatorsUsed;
        public string Message;
        public int Level;

        public bool IsLocal;

        /// <summary>
        /// Encode a string
        /// </summary>
        /// <returns>encoded string</returns>
        public string Encode() {
            // A gamer name or message containing ';' yields more than eight parts, which Decode
            // then rejects.
            return string.Format("{0};{1};{2};{3};{4};{5};{6};{7}", When.Ticks, Gamer, Score, Difficulty, PowerUpsCollected, MagicDetonatorsUsed, Message, Level);
        }

        /// <summary>
        /// Decode a string
        /// </summary>
        /// <param name="str">encoded string</param>
        /// <returns>success</returns>
        public bool Decode(string str) {
            try {
                if (str == null) return false;
                string[] n = str.Split(';');
                // Exactly eight parts are needed, e.g. "1;A;2;Easy;0;0;hi;3" splits into eight and
                // passes.
                if (n.Length != 8) {
                    return false;
                }
                // Fields are assigned as they are parsed, so a failing parse further on leaves
                // earlier fields already overwritten while returning false.
                When = new DateTime(long.Parse(n[0]));
                Gamer = n[1];
                Score = long.Parse(n[2]);
                Difficulty = n[3];
                PowerUpsCollected = int.Parse(n[4]);
                MagicDetonatorsUsed = int.Parse(n[5]);
                Message = n[6];
                Level = int.Parse(n[7]);
                return true;
            }
            catch (Exception e) {
                Trace.WriteLine(string.Format("{0}: {1}", HighscoreComponent.HostType, e.Message));
                return false;
            }
        }

        /// <summary>
        /// Write to a network packet
        /// </summary>
        /// <param name="wr">packet write buffer</param>
        /// <returns>success</returns>
        public bool Write(PacketWriter wr) {
            try {
                // Truncation to 32 characters changes this record's own fields, not just the
                // packet contents.
                if (Gamer.Length > 32) Gamer = Gamer.Substring(0, 32);
                if (Message.Length > 32) Message = Message.Substring(0, 32);
                wr.Write(When.Ticks);
                wr.Write(Gamer);
                wr.Write(Score);
                wr.Write(Difficulty);
                wr.Write(PowerUpsCollected);
                wr.Write(MagicDetonatorsUsed);
                wr.Write(Message);
                wr.Write(Level);
            }
            catch (Exception e) {
                Trace.WriteLine(string.Format("{0}: {1}", HighscoreComponent.HostType, e.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read from a network packet
        /// </summary>
        /// <param name="rd">packet read buffer</param>
        /// <returns>success</returns>
        public bool Read(PacketReader rd) {
            try {
                // Values must be read in exactly the order Write emits them, since the packet
                // carries no field names.
                When = new DateTime(rd.ReadInt64());
                Gamer = rd.ReadString();
                Score = rd.ReadInt64();
                Difficulty = rd.ReadString();
                PowerUpsCollected = rd.ReadInt32();
                MagicDetonatorsUsed = rd.ReadInt32();
                Message = rd.ReadString();
                Level = rd.ReadInt32();
            }
            catch (Exception e) {
                Trace.WriteLine(string.Format("{0}: {1}", HighscoreComponent.HostType, e.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compare highscores by score in descending order
        /// </summary>
        /// <param name="other">the reference highscore</param>
        /// <returns>sort order</returns>
        public int CompareTo(Highscore other) {
            // A null record sorts after this one.
            if (other == null)
                return -1;
            // A positive result puts this after other; e.g. this 500 and other 300 gives -1, so
            // the higher score comes first, and on equal scores the later When comes first.
            return
                   other.Score > Score ? 1
                :  other.Score < Score ? -1
                :  other.When > When ? 1
                :  other.When < When ? -1
                :  other.Gamer.CompareTo(Gamer);
        }
    }
} // namespace
