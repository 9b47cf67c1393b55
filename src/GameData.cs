using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace BombsAway 
{
    /// <summary>
    /// Holds player settings and saves or loads them as XML in the "BombsAway" storage container.
    /// </summary>
    public class GameData
    {
        [Serializable]
        public struct SettingProperties
        {
            public String GamerTag;
            public int HiScore;
            public float MusicVolume;
            public float SoundVolume;


        }
        /// <summary>
        /// This flag turns away a Save or Load that starts while another is running, by returning
        /// false instead.
        /// </summary>
        bool _isOperationPending = false;

        public bool isOperationPending
        {
            get { return _isOperationPending; }
        }

        StorageDevice _storageDevice;

        public StorageDevice storageDevice
        {
            get { return _storageDevice; }
        }


        public SettingProperties settings = new SettingProperties();

        public void SetStorageDevice(StorageDevice sd)
        {
            _storageDevice = sd;
        }

        /// <summary>
        /// Returns false on any failure, and the exception is dropped. A storage device must have
        /// been set first, or the null access ends up caught here.
        /// </summary>
        public bool Save()
        {
            bool retVal = false;

            if (_isOperationPending)
                return false;

            _isOperationPending = true;
            StorageContainer container = null;
            FileStream fs = null;

            try
            {
                container = _storageDevice.OpenContainer("BombsAway");
                 
                string path = Path.Combine(container.Path, "settings.xml");

                // FileMode.Create overwrites any earlier settings file.
                fs = File.Open(path, FileMode.Create);

                XmlSerializer serializer = new XmlSerializer(typeof(SettingProperties));
                serializer.Serialize(fs, this.settings);

                fs.Close();
                container.Dispose();

                retVal = true;
            }
            catch (Exception)
            {
                // A failed save still closes what it opened.
                if (fs != null) fs.Close();
                if (container != null) container.Dispose();
            }

            _isOperationPending = false;
            return retVal;
        }

        public bool Load()
        {
            bool retVal = false;

            if (_isOperationPending)
                return false;

            _isOperationPending = true;
            StorageContainer container = null;
            FileStream fs = null;

            // When no device is set or it is disconnected, Load returns false and settings are
            // left as they were.
            if (_storageDevice == null || !_storageDevice.IsConnected)
            {
                retVal = false;
            }
            else
            {

                try
                {
                    container = _storageDevice.OpenContainer("BombsAway");
                    string path = Path.Combine(container.Path, "settings.xml");

                    fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    XmlSerializer serializer = new XmlSerializer(typeof(SettingProperties));

                    this.settings = (SettingProperties)serializer.Deserialize(fs);

                    fs.Close();

                    retVal = true;
                    container.Dispose();
                }
                catch (SystemException)
                {
                    // A missing or unreadable file still closes what it opened.
                    if (fs != null) fs.Close();
                    if (container != null) container.Dispose();
                    retVal = false;
                }


            }
            _isOperationPending = false;
            return retVal;
        }



    }
}
