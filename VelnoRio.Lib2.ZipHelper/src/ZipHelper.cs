/*
 * Wraps SharpZipLib so that one object either writes files into a zip archive or reads entries
 * back out of one, and the mode is fixed at construction by ZipActionEnum. The constructor stores
 * the mode, then OpenStream builds a ZipOutputStream with a Crc32 for Add or a ZipFile for Get,
 * and the fields of the other mode stay null. AddFile needs Add mode, while GetFile and both
 * listing methods need Get mode. Only GetFile checks the mode itself. Close must be called last,
 * because in Add mode it writes the archive's closing data. ZipHelperFile carries entry metadata
 * out of GetZipHelperFileList.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib;
using System.Collections.Generic;

namespace VelnoRio.Lib2.ZipHelper
{
    public class ZipHelper
    {
        /// <summary>
        /// Selects which of the two sets of fields is built and used for the whole life of the
        /// object.
        /// </summary>
        public enum ZipActionEnum 
        {
            Add,
            Get
        }
   
        //****************************************************
        //* Vars
        //****************************************************
        private ZipActionEnum action;

        //Zip stream object used during ADD operation
        private ZipOutputStream zipOut;

        //ZipFile object used during GET operation
        private ZipFile zipFile;

        //Crc object used during ADD operation
        private Crc32 crc;

        //****************************************************
        //* Public methods
        //****************************************************

        //Costructor
        public ZipHelper(ZipActionEnum action,Stream s)
        {
            this.action=action;

            // OpenStream switches on the action field, so the field must be assigned before this
            // call.
            OpenStream(s);
        }

        //Extract a zipped file to disk
        public bool GetFile(string destName,string zipName)
        {
            ZipEntry zipEntry=null;
            FileStream s=null;

            // A helper opened in Add mode has no zipFile, so the method returns false instead of
            // throwing.
            if(action!=ZipActionEnum.Get)
            {
                return false;
            }
           
            FileInfo fi=new FileInfo(zipName);
            
            try
            {
                //To locate file in zip file ignore data path
                zipEntry=zipFile.GetEntry(fi.Name);

                // A null entry means no stored name equals the bare file name. For example,
                // "C:\out\a.txt" looks up "a.txt" and cannot match an entry stored as
                // "docs\a.txt". In that case no destination file is created and false is returned.
                if(zipEntry!=null)
                {
                    Stream zipStream=zipFile.GetInputStream(zipEntry);
                    // File.Create overwrites any existing file at destName.
                    s=File.Create(destName);                    

                    byte[] bin=new byte[2048];
                    int size=2048;

                    // Copies in 2048-byte chunks until Read returns 0, which marks the end of the
                    // entry's data. The value set in size beforehand is never used.
                    while(true)
                    {
                        size=zipStream.Read(bin,0,bin.Length);
                        if(size>0)
                        {
                            s.Write(bin,0,size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    return(true);
                }
                else
                {
                    return(false);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on every path, including exceptions rethrown above, so the destination file
                // handle is always released.
                if(s!=null) s.Close();
            }
        }

        //Extract a zipped file to disk
        public bool GetFile(string fullName)
        {
            // Uses the same path for lookup and output. "C:\out\a.txt" looks up entry "a.txt" and
            // writes it to C:\out\a.txt.
            return(GetFile(fullName,fullName));
        }

        //Create a new file entry ans store it into the zip stream
        public void AddFile(string file,string relPath)
        {
            //Content of zip entry file
            byte[] bin=null;

            // The whole source file is read into memory, and Convert.ToInt32 throws
            // OverflowException for a length above int.MaxValue.
            FileStream fin=File.OpenRead(file);
            bin=new byte[Convert.ToInt32(fin.Length)];
            fin.Read(bin,0,bin.Length);
            
            FileInfo fi=new FileInfo(file);

            // A non-empty relPath becomes a folder prefix. relPath "docs" with file "C:\x\a.txt"
            // gives "docs\a.txt" on Windows, because Path.Combine uses the platform separator. An
            // empty string gives just "a.txt". A null relPath passes this test and makes
            // Path.Combine throw ArgumentNullException.
            if(relPath!=string.Empty)
            {
                relPath=Path.Combine(relPath,fi.Name);
            }
            else
            {
                relPath=fi.Name;
            }

            
            ZipEntry zipEntry=new ZipEntry(relPath);
            
            // Size and Crc are set before PutNextEntry so that the entry header already carries
            // them.
            zipEntry.DateTime=fi.LastWriteTime;
            zipEntry.Size=fin.Length;
            
            fin.Close();
            // The single Crc32 instance is shared by every AddFile call, so it must be reset or it
            // would carry over the previous file's checksum.
            crc.Reset();
            crc.Update(bin);
            
            zipEntry.Crc=crc.Value;

            zipOut.PutNextEntry(zipEntry);
            zipOut.Write(bin,0,bin.Length);
        }

        //Finalize operation on currently  zip file
        public void Close()
        {
            // In Add mode, Finish writes the archive's central directory before the stream is
            // closed. Without it, the entries written so far do not form a complete zip.
            switch(action)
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

        //Returns the list of files contained in zip file
        public List<string> GetFilesList()
        {	        
            List<string> l=new List<string>();

            // Enumerating the ZipFile yields every entry. Directory entries are skipped by the
            // IsFile test, and names are returned as stored, including any folder prefix.
            foreach(ZipEntry z in zipFile)
            {
                if(z.IsFile)
                {
                    l.Add(z.Name);
                }
            }                    
                
            return(l);        
        }

        //Returns the list of ZipHelperFile objects contained in zip file
        public List<ZipHelperFile> GetZipHelperFileList()
        {	        
            List<ZipHelperFile> l=new List<ZipHelperFile>();

            foreach(ZipEntry z in zipFile)
            {
                if(z.IsFile)
                {
                    // Because of the filter above, IsFile is true for every object added here.
                    l.Add(new ZipHelperFile(z.Name,z.IsFile,z.IsDirectory,
                        z.Size,z.DateTime,z.CompressedSize,z.ZipFileIndex)); 
                }
            }                    
                
            return(l);        
        }

        //****************************************************
        //* Private methods
        //****************************************************

        //Costruct the right type of ZipStream or ZipFile 
        //depending on ZipActionEnum value
        private void OpenStream(Stream s)
        {
            switch(action)
            {
                case ZipActionEnum.Add:

                    zipOut=new ZipOutputStream(s);

                    //Level of compression (0-none,9-maximum)
                    zipOut.SetLevel(5);

                    crc=new Crc32();

                    break;

                case ZipActionEnum.Get:

                    // Only Get mode builds a ZipFile, so the listing methods depend on this branch
                    // having run.
                    zipFile=new ZipFile(s);
                   
                    break;
            }
        }
    }

    /// <summary>
    /// Mutable holder for one entry's metadata. The parameterless constructor allows creating it
    /// empty and filling the properties later.
    /// </summary>
    public class ZipHelperFile
    {

        public ZipHelperFile() { }

        /// <summary>
        /// Copies each argument into the matching property, with no checks on sizes or index.
        /// </summary>
        public ZipHelperFile(string name,bool isFile,bool isDir,long size,DateTime dt,
            long compSize,long zipFileIndex)
        {
            this.CompressedSize=compSize;
            this.DateTime=dt;
            this.IsDirectory=isDir;
            this.IsFile=isFile;
            this.Name=name;
            this.Size=size;
            this.ZipFileIndex=zipFileIndex;            
        }

        //****************************************************
        //* Vars
        //****************************************************

        private string name;
        /// <summary>
        /// Each field backs exactly one property, whose getter and setter only read and write it.
        /// </summary>
        private bool isFile;
        private bool isDir;
        private long size;
        private DateTime dt;
        private long compSize;
        private long zipFileIndex;

        //****************************************************
        //* Public methods
        //****************************************************
        
        //Name
        public string Name
        {
            set
            {
                name=value;                
            }

            get
            {
                return(name);
            }
        }

        //IsFile
        public bool IsFile
        {
            set
            {
                isFile=value;                
            }

            get
            {
                return(isFile);
            }
        }

        //IsDirectory
        public bool IsDirectory
        {
            set
            {
                isDir=value;                
            }

            get
            {
                return(isDir);
            }
        }

        //Size
        public long Size
        {
            set
            {
                size=value;                
            }

            get
            {
                return(size);
            }
        }

        //DateTime
        public DateTime DateTime
        {
            set
            {
                dt=value;                
            }

            get
            {
                return(dt);
            }
        }

        //CompressedSize
        public long CompressedSize
        {
            set
            {
                compSize=value;                
            }

            get
            {
                return(compSize);
            }
        }

        //ZipFileIndex
        public long ZipFileIndex
        {
            set
            {
                zipFileIndex=value;                
            }

            get
            {
                return(zipFileIndex);
            }
        }
    }
}
