// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Content, see README.md. Assets are read from
// the folder RootDirectory names beside the program: textures as .png (only the size is read),
// fonts as .spritefont, curves as .xml, songs as .wav.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        internal ContentManager() { }

        public string RootDirectory { get; set; }

        /// <summary>
        /// Loads an asset once; the same name gives the same object.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                string path = Path.Combine(AppContext.BaseDirectory, RootDirectory ?? "", assetName.Replace('\\', '/'));
                try
                {
                    asset = Read(typeof(T), assetName, path);
                }
                catch (Exception e)
                {
                    throw new ContentLoadException("Error loading \"" + assetName + "\".", e);
                }
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        static object Read(Type type, string name, string path)
        {
            if (type == typeof(Texture2D))
            {
                // The PNG header: width and height are big-endian words at bytes 16 and 20.
                byte[] header = new byte[24];
                using (FileStream file = File.OpenRead(path + ".png"))
                    file.ReadExactly(header, 0, 24);
                return new Texture2D(name, Word(header, 16), Word(header, 20));
            }
            if (type == typeof(SpriteFont))
            {
                XElement font = XDocument.Load(path + ".spritefont").Root.Element("Asset");
                return new SpriteFont(float.Parse(font.Element("Size").Value, CultureInfo.InvariantCulture),
                                      float.Parse(font.Element("Spacing").Value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(Curve))
                return Curve.Load(path + ".xml");
            if (type == typeof(Song))
            {
                if (!File.Exists(path + ".wav")) throw new FileNotFoundException(path + ".wav");
                return new Song();
            }
            throw new NotSupportedException(type.Name);
        }

        static int Word(byte[] bytes, int at)
        {
            return (bytes[at] << 24) | (bytes[at + 1] << 16) | (bytes[at + 2] << 8) | bytes[at + 3];
        }
    }
}
