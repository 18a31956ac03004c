using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using VelnoRio.SupportCenter.Communication;

namespace VelnoRio.LicenseCenter
{
    /// <summary>
    /// Each instance works in one mode, fixed at construction. Add only writes and Get only reads,
    /// and the other mode's members stay null.
    /// </summary>
    public class ImportExportZipHelper
    {
        public enum ZipActionEnum
        {
            Add = 0, // Aggiunta di un file all'interno di un archivio .fir
            Get = 1, // Ottiene un file dall'interno di un archivio .fir
        }

        private ZipActionEnum action;
        private ZipOutputStream zipOut;
        private ZipFile zipFile;
        private Crc32 crc;
        /// <summary>
        /// Costruttore di ImportExportZipHelper, permette di creare l'ouputStream per scrivere
        /// i files nell'archivio .fir (Add) oppuire di effettuare l'open dell'archivio nel caso di
        /// GetFile
        /// </summary>
        /// <param name="action">Tipo di lavoro sull'archivio Zip</param>
        /// <param name="s">Stream dell'archivio zip .fir</param>
        public ImportExportZipHelper(ZipActionEnum action, Stream s)
        {
            this.action = action;
            OpenStream(s);
        }        
        /// <summary>
        /// Recupera un file dall'archivio .fir
        /// </summary>
        /// <param name="archFullName">Nome del file all'interno dell'archivio</param>
        /// <param name="saveFullName">Nome del file da salvare su disco</param>
        /// <returns>True se il file è stato recuperato, False se il file non è stato recuperato o si è verificato un errore.</returns>
        public bool GetFile(string archFullName, string saveFullName)
        {
            // A helper opened for Add has no ZipFile, so Get calls are refused here.
            if (action != ZipActionEnum.Get)
                return false;
            ZipEntry ze;
            FileStream fs = null;
            try
            {
                ze = zipFile.GetEntry(archFullName);
                if (ze != null)
                {
                    Stream zs = zipFile.GetInputStream(ze);
                    fs = File.Create(saveFullName);
                    int bsize = 2048;
                    byte[] bdata = new byte[2048];
                    // Copies in 2048-byte blocks until Read returns 0, so entries of any size
                    // avoid a whole-file buffer.
                    while (true)
                    {
                        bsize = zs.Read(bdata, 0, bdata.Length);
                        if (bsize <= 0)
                            break;
                        fs.Write(bdata, 0, bsize);
                    }
                    return true;
                }
                return false; // Il File non è contenuto nell'archivio, ritorno false
            }
            catch { return false; } // se si è verificato un errore durante il recupero del file ritorno false
            finally { if (fs != null) fs.Close(); }
        }
        /// <summary>
        /// Aggiunge un file nella posizione relativa indicata all'interno dell'archivio .fir
        /// </summary>
        /// <param name="file">File da aggiugnere</param>
        /// <param name="relPath">Posizione relativa all'interno dell'archivio .fir</param>
        public void AddFile(string file, string relPath)
        {
            FileStream fsin = File.OpenRead(file);
            // The whole file is held in memory, and Convert.ToInt32 throws for files of 2 GB or
            // more.
            byte[] buffer = new byte[Convert.ToInt32(fsin.Length)];
            fsin.Read(buffer, 0, buffer.Length);
            FileInfo fi = new FileInfo(file);
            // An empty relPath stores the file at the archive root under its own name.
            if (relPath != string.Empty)
                relPath = Path.Combine(relPath, fi.Name);
            else
                relPath = fi.Name;
            ZipEntry ze = new ZipEntry(relPath);
            ze.DateTime = fi.LastWriteTime;
            ze.Size = fsin.Length;
            fsin.Close();
            // Size and CRC are set on the entry before PutNextEntry, so the entry header carries
            // them when it is written.
            crc.Reset();
            crc.Update(buffer);
            ze.Crc = crc.Value;
            zipOut.PutNextEntry(ze);
            zipOut.Write(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Funzione che permette di chiudere lo stream sull'archivio Zip.
        /// </summary>
        public void Close()
        {
            // Finish writes the zip central directory. Without it, the written archive cannot be
            // opened.
            switch (action)
            {
                case ZipActionEnum.Add:
                    zipOut.Finish();
                    zipOut.Close();
                    break;
                case ZipActionEnum.Get:
                    zipFile.Close();
                    break;
            }
        }
        /// <summary>
        /// Apre lo stream da utilizzare in base all'azione su archivio Zip che occorre eseguire
        /// </summary>
        /// <param name="s"></param>
        private void OpenStream(Stream s)
        {
            switch (action)
            {
                case ZipActionEnum.Add:
                    zipOut = new ZipOutputStream(s);
                    // Compression level on SharpZipLib's 0-9 scale. 5 is a middle value between
                    // speed and size.
                    zipOut.SetLevel(5);
                    crc = new Crc32();
                    break;
                case ZipActionEnum.Get:
                    zipFile = new ZipFile(s);
                    break;
            }
        }
    }
    /// <summary>
    /// Serialized as the archive manifest. The attribute on Licenses tells the settings serializer
    /// the element type of the list.
    /// </summary>
    public class ArchiveManifest
    {
        private List<License> licenses;
        private string code = string.Empty;
        public ArchiveManifest()
        {
            licenses = new List<License>();
        }
        public string Code
        {
            set { code = value; }
            get { return code; }
        }
        [Vallerio.AppSettings.IListObjectTypeAttributes(typeof(License))]
        public List<License> Licenses
        {
            set { licenses = value; }
            get { return licenses; }
        }
    }
    /// <summary>
    /// Classe che tiene traccia delle impostazioni dell'applicativo allo start-up dell'applicativo.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Single shared instance, created when the type is first used. The private constructor
        /// blocks any other instance.
        /// </summary>
        static ApplicationSettings appSet = new ApplicationSettings();
        private List<string> licCodes;
        private CommunicationSettings commSettings;
        private ApplicationSettings()
        {
            licCodes = new List<string>();
            commSettings = new CommunicationSettings();
        }
        /// <summary>
        /// Funzione che permette di leggere da file di configurazione la configurazione
        /// dell'applicativo
        /// </summary>
        public void Read()
        {
            // Any failure, from the file or from the communication settings, falls back to
            // SetDefault instead of stopping start-up.
            try
            {
                Vallerio.AppSettings.ComplexSettings.Read(ApplicationPathHelper.Path.ApplicationConfigurationFile, this);
                commSettings.Read();
            }
            catch { SetDefault(); }
        }
        /// <summary>
        /// Fuzione che permette di scrivere la configurazione dell'applicativo
        /// </summary>
        public void Write()
        {
            try
            {
                // Unlike Read, errors propagate to the caller.
                Vallerio.AppSettings.ComplexSettings.Write(ApplicationPathHelper.Path.ApplicationConfigurationFile, this);
                commSettings.Write();
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// Restituisce un istanza dell'oggetto di configurazione dell'applicativo.
        /// </summary>
        [Vallerio.AppSettings.NotSaveableAttributes]
        public static ApplicationSettings Instance { get { return appSet; } }
        private void SetDefault()
        {
        }
        /// <summary>
        /// Not saved directly. The list is persisted through LicenseArrayCodes.
        /// </summary>
        [Vallerio.AppSettings.NotSaveableAttributes]
        public List<string> LicenseCodes { get { return licCodes; } }
        public string[] LicenseArrayCodes
        {
            get { return licCodes.ToArray(); }
            // Refills the existing list instead of replacing it, so references obtained from
            // LicenseCodes stay current. A null value throws.
            set
            {
                licCodes.Clear();
                for (int i = 0; i < value.Length; i++)                
                    licCodes.Add(value[i]);
            }
        }
        /// <summary>
        /// Configurazione per le connessioni urls web-services...
        /// </summary>
        [Vallerio.AppSettings.NotSaveableAttributes]
        public CommunicationSettings CommSettings
        {
            get { return commSettings; }
            set { commSettings = value; }
        }
    }
}
